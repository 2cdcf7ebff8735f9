/*
 * Push-permission popup that, once the base hide finishes, runs the caller's hide callback first
 * and then the close callback supplied by injection.
 */
using System;
using SmartLocalization;
using Zenject;

public class PopupPushRequest : PopupScreenWindow
{
	Action _closeCallback;

	[Inject]
	void SetCloseCallback(Action callback)
	{
		_closeCallback = callback;
	}

	protected override void OnHide(Action callback)
	{
		base.OnHide(() =>
		{
			if (callback != null)
				callback();
			
			if (_closeCallback != null)
				_closeCallback();
		});
	}
}
