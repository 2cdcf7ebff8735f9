/*
 * A fullscreen popup whose show first fades the background to its target alpha and then grows the
 * listed elements from zero, and whose hide runs the same two halves in reverse order. Each half
 * takes half of the configured time, so 0.4 s splits into two 0.2 s waits, and the callback fires
 * after both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

//попап на весь экран с бгшкой покрывающей фон а также увеличиваемым контентом внутри
public class PopupScreenFullscreen : AbstractPopupScreen
{
	[SerializeField] protected tk2dBaseSprite mainBG;
	[SerializeField] protected float bgAlphaValue = 1f;

	[SerializeField] protected float showTime = 0.4f;
	[SerializeField] protected float hideTime = 0.2f;

	[SerializeField] protected List<Transform> _elems = new List<Transform>();

	/// <summary>
	/// The background starts transparent so that the first show fades it in from zero.
	/// </summary>
	private void Awake()
	{
		if (mainBG != null)
		{
			mainBG.SetAlpha(0);
		}
	}

	protected override void OnShow(Action callback)
	{
		_elems.ForEach(a => a.localScale = Vector3.zero);
		StartCoroutine(OnShowCoroutine(callback));
	}

	protected override void OnHide(Action callback)
	{
		StartCoroutine(OnHideCoroutine(callback));
	}

	protected virtual IEnumerator OnShowCoroutine(Action callback)
	{
		if (mainBG != null)
		{
			mainBG.SetAlpha(bgAlphaValue, showTime / 2);
		}
		yield return new WaitForSeconds(showTime / 2);
		_elems.ForEach(a => a.DOScale(Vector3.one, showTime / 2));
		yield return new WaitForSeconds(showTime / 2);
		if (callback != null)
		{
			callback();
		}
	}

	protected virtual IEnumerator OnHideCoroutine(Action callback)
	{
		_elems.ForEach(a => a.DOScale(Vector3.zero, hideTime / 2));
		yield return new WaitForSeconds(hideTime / 2);
		if (mainBG != null)
		{
			mainBG.SetAlpha(0, hideTime / 2);
		}
		yield return new WaitForSeconds(hideTime / 2);
		if (callback != null)
		{
			callback();
		}
	}
}
