/*
 * A window popup that slides its window between a hidden and a shown local position with a
 * configurable ease and time, optionally plays a sound, and reports the end of each slide through
 * the callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

//попап с эффектом смещения по вертикали и всплывающим контентом внутри
public class PopupScreenWindow : AbstractPopupScreen
{
	[SerializeField] protected Transform _window;

	[SerializeField] protected bool _isShowSound;
	[SerializeField] protected bool _isHideSound;

	[SerializeField] protected Vector3 _showedPos = new Vector3(0, 0, 0);
	[SerializeField] protected Ease _showEase = Ease.OutBack;
	[SerializeField] protected float _showTime = 0.2f;

	[SerializeField] protected Vector3 _hiddenPos = new Vector3(0, -20.48f, 0);
	[SerializeField] protected Ease _hideEase = Ease.InBack;
	[SerializeField] protected float _hideTime = 0.2f;

	protected virtual void Awake()
	{
		// Parks the window at the hidden position, y -20.48 by default, so the first show slides
		// it in.
		_window.localPosition = _hiddenPos;
	}

	protected override void OnShow(Action callback)
	{
		if (_isShowSound)
		{
			SoundManager.PlaySound("ui_popupShow");
		}
		_window.DOLocalMove(_showedPos, _showTime)
			.SetEase(_showEase)
			.OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
	}

	protected override void OnHide(Action callback)
	{
		if (_isHideSound)
		{
			SoundManager.PlaySound("ui_popupHide");
		}
		_window.DOLocalMove(_hiddenPos, _hideTime)
			.SetEase(_hideEase)
			.OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
	}
}
