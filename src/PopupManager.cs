/*
 * Keeps a stack of popup screens in which the last list entry is the top. Opening a popup while
 * the top one is shown first hides that one, deactivating it, and then opens the new one above it.
 * Closing destroys the top and re-shows the one beneath, or clears the dimming and restores music
 * volume when none remain. Every transition turns input off and turns it back on in its completion
 * callback, and a level load destroys the whole stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

public class PopupManager : MonoBehaviour
{
	[Inject] protected readonly LevelChanger _levelCanger;
	[Inject] protected readonly PopupFactory _popupFactory;

	[SerializeField] private PopupCamera _popupCamera;

	//offset between popups
	[SerializeField] protected float popupsOffset = 80;

	protected List<AbstractPopupScreen> popupsStack = new List<AbstractPopupScreen>();

	public PopupCamera PopupCamera { get { return _popupCamera; } }

	public bool IsAnyPopupsOpened { get { return popupsStack.Any(); } }

	public PopupId LastPopupId 
	{
		get {
			if (!popupsStack.IsNullOrEmpty())
			{
				return popupsStack.Last().PopupData.PopupId;
			}
			return PopupId.None;
		}
	}

	public event Action<PopupId> OnPopupShow;
	public event Action<PopupId> OnPopupHide;
	public event Action<PopupId> OnPopupClose;

	protected virtual void OnEnable()
	{
		_levelCanger.OnStartLoad += StartLoad;
	}

	protected virtual void OnDisable()
	{
		_levelCanger.OnStartLoad -= StartLoad;
	}

	/// <summary>
	/// Runs when the level changer starts loading: destroys every popup, empties the stack and
	/// resets the dimming, blocker and input, so the next scene starts with no popup open.
	/// </summary>
	protected virtual void StartLoad(LevelId levelId)
	{
		popupsStack.ForEach(screen =>
		{
			if (screen != null && screen.gameObject != null)
			{
				Destroy(screen.gameObject);
			}
		});
		popupsStack.Clear();
		PopupCamera.HideDummy();
		PopupCamera.BlockColliderEnabled = false;
		PopupCamera.InputEnabled = true;
	}

	public virtual void ShowPopup(PopupId popupId, Action callback = null, params object[] args)
	{
		// Hide the shown top first, then call again: the top is no longer shown, so the second
		// pass creates the new popup.
		if (IsAnyPopupsOpened && popupsStack.Last().IsShown)
		{
			HidePopup(() =>
			{
				ShowPopup(popupId: popupId, args: args, callback: callback);
			});
		}
		else
		{
			PopupData popupData = _popupFactory.GetPopupData(popupId);

			if (popupData == null) return;

			AbstractPopupScreen popupScreen = _popupFactory.Create(popupData, args);

			popupsStack.Add(popupScreen);

			// Later popups sit at smaller z: with the default offset of 80, index 0 gets z 80 and
			// index 2 gets z 70.
			popupScreen.transform.localPosition = new Vector3(0, 0, popupsOffset - popupsStack.FindIndex(a => a == popupScreen) * 5);

			PopupCamera.InputEnabled = false;

			// Only Normal popups dim the background, yet the blocking collider is enabled for
			// every type.
			if (popupData.PopupType == PopupType.Normal)
			{
				PopupCamera.ShowDummy();
			}
			PopupCamera.BlockColliderEnabled = true;
			popupScreen.Show(popupData, () =>
			{
				if (callback != null)
				{
					callback();
				}
				_popupCamera.InputEnabled = true;
			});

			PopupShowEvent(popupId);
		}
		// Halves music volume; ComleteClosePopup sets it back to full when the stack empties.
		SoundManager.ChangeSoundVolume(SoundKeyType.tag, SoundManager.MusicTag, 0.5f, 0.1f);
	}

	public virtual void ClosePopup(Action callback = null)
	{
		if (!IsAnyPopupsOpened)
		{
			return;
		}
		var popup = popupsStack.Last();
		PopupCamera.InputEnabled = false;
		// A confirmation popup decides first; declining only re-enables input and leaves the stack
		// untouched.
		if (popup is PopupScreenWindowWithCloseConfirmation)
		{
			var popupWCC = (PopupScreenWindowWithCloseConfirmation)popup;
			popupWCC.AskToClosePopup(OnSuccess: () =>
			{
				popup.Hide(() =>
				{
					ComleteClosePopup();
					if (callback != null)
					{
						callback();
					}
					PopupCloseEvent(popup.PopupData.PopupId);
					PopupCamera.InputEnabled = true;
				});
			}, 
			OnFailed: () =>
			{
				PopupCamera.InputEnabled = true;
			});
		}
		else
		{
			popup.Hide(() =>
			{
				ComleteClosePopup();
				if (callback != null)
				{
					callback();
				}
				PopupCloseEvent(popup.PopupData.PopupId);
				PopupCamera.InputEnabled = true;
			});
		}
	}

	protected virtual void HidePopup(Action callback)
	{
		if (IsAnyPopupsOpened)
		{
			PopupCamera.InputEnabled = false;
			AbstractPopupScreen popup = popupsStack.Last();
			popup.Hide(() =>
			{
				// Deactivated rather than destroyed, so ComleteClosePopup can restore it later.
				popup.gameObject.SetActive(false);
				if (callback != null)
				{
					callback();
				}
				PopupHideEvent(popup.PopupData.PopupId);
				PopupCamera.InputEnabled = true;
			});
		}
	}

	public virtual void RemovePopupFromStack(int id)
	{
		if (id >= 0 && popupsStack.Count > id)
		{
			var popupToRremove = popupsStack[id];
			popupsStack.Remove(popupToRremove);
			Object.Destroy(popupToRremove.gameObject);
		}
	}

	public virtual void RemovePenultPopupFromStack()
	{
		// Targets the entry just below the top; with fewer than two popups the index is out of
		// range and nothing happens.
		RemovePopupFromStack(popupsStack.Count - 2);
	}

	public virtual void RemoveAllFromStack()
	{
		// Removes every popup that is not currently shown and keeps the shown ones, by repeatedly
		// finding the first such entry.
		while (popupsStack.Any(obj => !obj.IsShown))
		{
			int id = popupsStack.FindIndex(obj => !obj.IsShown);
			AbstractPopupScreen popupToRemove = popupsStack[id];
			popupsStack.RemoveAt(id);
			Object.Destroy(popupToRemove.gameObject);
		}
	}

	protected virtual void ComleteClosePopup()
	{
		AbstractPopupScreen popupToRemove = popupsStack.Last();
		popupsStack.Remove(popupToRemove);
		Destroy(popupToRemove.gameObject);

		if (IsAnyPopupsOpened)
		{
			AbstractPopupScreen popupScreen = popupsStack.Last();
			PopupCamera.InputEnabled = false;
			// Reactivated before Show, since an inactive object cannot start the coroutines some
			// screens use.
			popupScreen.gameObject.SetActive(true);
			popupScreen.Show(popupScreen.PopupData, () => {
				_popupCamera.InputEnabled = true;
			});
			PopupShowEvent(popupScreen.PopupData.PopupId);

			// A restored popup that is not Normal gets no dimming; a Normal one gets it back.
			if (popupScreen.PopupData.PopupType != PopupType.Normal){
				PopupCamera.HideDummy();
			} else {
				PopupCamera.ShowDummy();
			}
		}
		else
		{
			PopupCamera.HideDummy();
			PopupCamera.BlockColliderEnabled = false;
			SoundManager.ChangeSoundVolume(SoundKeyType.tag, SoundManager.MusicTag, 1f, 0.1f);
		}
	}

	protected void PopupShowEvent(PopupId popupId)
	{
		if (OnPopupShow != null)
		{
			OnPopupShow(popupId);
		}
	}

	protected void PopupHideEvent(PopupId popupId)
	{
		if (OnPopupHide != null)
		{
			OnPopupHide(popupId);
		}
	}

	protected void PopupCloseEvent(PopupId popupId)
	{
		if (OnPopupClose != null)
		{
			OnPopupClose(popupId);
		}
	}
}
