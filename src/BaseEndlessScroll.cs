/*
 * Carousel that lays a looping list of items over a fixed row of slot transforms, with one slot
 * marked as the selected one. Init places items into the slots around a starting index.
 * ScrollToLeft and ScrollToRight step that index by one with wraparound, reparent every visible
 * item to its new slot and tween it to the slot centre. Subclasses must fill _itemsInScroll before
 * Init, since the index math divides by its count. Selection is reported through the item's
 * OnSelect and the OnSelectNewItem callback, and a flag blocks further scrolls while the tweens
 * run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BaseEndlessScroll<T> : BaseScrollEventHandler where T : BaseScrollItem
{
	public Action<T> OnSelectNewItem;

	public List<T> ItemsInScroll
	{
		get { return _itemsInScroll; }
	}

	public T CurrentlySelectedItem
	{
		get { return _currentlySelectedItem; }
	}

	[SerializeField] protected List<Transform> _scrollPositions;
	/// <summary>
	/// Index of the slot in _scrollPositions that shows the selected item; with five slots, the
	/// default of 2 is the middle one.
	/// </summary>
	[SerializeField] private int _selectedItemNumber = 2;

	/// <summary>
	/// Set when a scroll starts and cleared by the OnComplete of whichever slot tween finishes
	/// first.
	/// </summary>
	private bool _swypeInProgress;

	private int _currentSelectedItemNumber;
	private T _currentlySelectedItem;

	protected List<T> _itemsInScroll = new List<T>();

	public virtual void Init()
	{
		Init(0);
	}

	public void Init(int currentSelectedItem = 3)
	{
		_currentSelectedItemNumber = currentSelectedItem;
		for (int i = 0; i < _scrollPositions.Count; i++)
		{
			// Items run in reverse of slot order, so slot i gets item selected − (i −
			// _selectedItemNumber). For example, with selected 0, _selectedItemNumber 2 and 10
			// items, slot 0 gets item 2 and slot 4 gets −2, which wraps to 8.
			int indexNumber = i - _selectedItemNumber;
			int currentScrollItemNumber = _currentSelectedItemNumber - indexNumber;
			// Wraps the index into 0..Count−1; the negative branch adds Count once, so it covers
			// values down to −Count.
			currentScrollItemNumber = currentScrollItemNumber < 0
				? currentScrollItemNumber + _itemsInScroll.Count
				: currentScrollItemNumber >= _itemsInScroll.Count
					? currentScrollItemNumber % _itemsInScroll.Count
					: currentScrollItemNumber;

			Transform childTransform = _itemsInScroll[currentScrollItemNumber].CatchedTransform;

			if (childTransform == null)
			{
				Debug.Log("null");
			}

			childTransform.SetParent(_scrollPositions[i]);
			childTransform.localPosition = Vector3.zero;
			// At Init the item in the selected slot is selected right away, without waiting for
			// any tween.
			if (i == _selectedItemNumber)
			{
				_currentlySelectedItem = _itemsInScroll[currentScrollItemNumber];
				_itemsInScroll[currentScrollItemNumber].OnSelect();
				if (OnSelectNewItem != null)
				{
					OnSelectNewItem(_currentlySelectedItem);
				}
			}
		}
        // Items that did not land in any slot are parked at the first slot's position.
        _itemsInScroll.ForEach((obj) =>
        {
            if (!_scrollPositions.Contains(obj.CatchedTransform.parent))
            {
                obj.CatchedTransform.SetParent(_scrollPositions[0]);
                obj.CatchedTransform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// side is −1 or +1 and moves the selected index by that amount, with the same wraparound that
    /// Init uses.
    /// </summary>
    private void Scroll(int side)
	{
		if (_swypeInProgress)
		{
			return;
		}

		_swypeInProgress = true;

		// The old item is deselected before the index moves, so its OnDeselect always runs before
		// the next item's OnSelect.
		_itemsInScroll[_currentSelectedItemNumber].OnDeselect();
		_currentSelectedItemNumber += side;
		_currentSelectedItemNumber = _currentSelectedItemNumber < 0
			? _currentSelectedItemNumber + _itemsInScroll.Count
			: _currentSelectedItemNumber >= _itemsInScroll.Count
				? _currentSelectedItemNumber % _itemsInScroll.Count
				: _currentSelectedItemNumber;


		for (int i = 0; i < _scrollPositions.Count; i++)
		{
			int indexNumber = i - _selectedItemNumber;
			int currentScrollItemNumber = _currentSelectedItemNumber - indexNumber;
			currentScrollItemNumber = currentScrollItemNumber < 0
				? currentScrollItemNumber + _itemsInScroll.Count
				: currentScrollItemNumber >= _itemsInScroll.Count
					? currentScrollItemNumber % _itemsInScroll.Count
					: currentScrollItemNumber;

			Transform childTransform = _itemsInScroll[currentScrollItemNumber].CatchedTransform;

			if (childTransform == null)
			{
				Debug.Log("null");
			}

			childTransform.SetParent(_scrollPositions[i]);
			bool activateSelected = i == _selectedItemNumber;

			// The slot at the leading edge receives the one item that wraps in from the far end,
			// so that item snaps into place instead of tweening across the row.
			if ((side == -1 && i == _scrollPositions.Count - 1) ||
			    (side == 1 && i == 0))
			{
				_itemsInScroll[currentScrollItemNumber].CatchedTransform.localPosition = Vector3.zero;
			}
			else
			{
				int currentScrollItemNumberCopy = currentScrollItemNumber;
				// Each item tweens to its slot over 0.5 s. Only the selected slot's completion
				// selects the item, so OnSelectNewItem fires after the motion ends.
				_itemsInScroll[currentScrollItemNumber].CatchedTransform.DOLocalMove(Vector3.zero, 0.5f)
					.SetEase(Ease.InOutCubic).OnComplete(() =>
					{
						_swypeInProgress = false;
						if (activateSelected)
						{                   
							_currentlySelectedItem = _itemsInScroll[currentScrollItemNumberCopy];
							_itemsInScroll[currentScrollItemNumberCopy].OnSelect();
							if (OnSelectNewItem != null)
							{
								OnSelectNewItem(_currentlySelectedItem);
							}

						}
					});
			}
		}
	}

	public override void ScrollToLeft()
	{
		Scroll(-1);
	}

	public override void ScrollToRight()
	{
		Scroll(1);
	}
}
