/*
 * Base popup screen: Show stores the popup data, fits the shared popup camera to the device aspect
 * ratio, binds every anchor to that camera, starts the subclass show animation and schedules the
 * close button to pop in, while Hide starts the subclass hide animation. Subclasses signal the end
 * of an animation only by invoking the callback they were passed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public abstract class AbstractPopupScreen : MonoBehaviour
{
	public PopupData PopupData { get; private set; }

	public bool IsShown { get; private set; }

	[Inject] private readonly PopupManager _popupManager;

	[SerializeField] private Transform _closeButton;
	[SerializeField] private List<tk2dCameraAnchor> _anchors = new List<tk2dCameraAnchor>();

	[Range(0, 10)]
	[SerializeField] private float _closeButtonShowTime = 3.5f;

	public void Show(PopupData popupData, Action callback)
	{
		IsShown = true;

		PopupData = popupData;
		if (DeviceInfo.DeviceAspectRatio == DeviceAspectRatio.ratio_2x1)
		{
			_popupManager.PopupCamera.Tk2dCamera.CurrentResolutionOverride.autoScaleMode = popupData.CameraFit2x1;
		}
		else
		{
			_popupManager.PopupCamera.Tk2dCamera.CurrentResolutionOverride.autoScaleMode = popupData.CameraFit;
		}
		_anchors.ForEach(a =>
		{
			a.AnchorCamera = _popupManager.PopupCamera.Camera;
		});

		OnShow(callback);

		if (_closeButton != null)
		{
			// Zero shows the button at once; otherwise it grows from zero over 0.5 s after the
			// delay, which is 3.5 s by default.
			if (_closeButtonShowTime == 0)
			{
				_closeButton.localScale = Vector3.one;
			}
			else
			{
				_closeButton.localScale = Vector3.zero;
				_closeButton.DOScale(Vector3.one, 0.5f)
					.SetEase(Ease.OutBack)
					.SetDelay(_closeButtonShowTime);
			}

		}
	}

	public void Hide(Action callback)
	{
		IsShown = false;
		OnHide(callback);
	}

	private void ShowCloseButton()
	{
		
	}

	protected abstract void OnShow(Action callback);
	protected abstract void OnHide(Action callback);
}
