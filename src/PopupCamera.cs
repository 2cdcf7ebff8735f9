/*
 * Wraps the popup camera and a dimming sprite with a collider that blocks input to whatever lies
 * behind popups. ShowDummy fades the sprite in and enables the collider when the fade starts,
 * while HideDummy fades it out and disables the collider only when the fade completes.
 * InputEnabled switches the global tk2d UI input on and off.
 */
using DG.Tweening;
using UnityEngine;

public class PopupCamera : MonoBehaviour
{
	public Camera Camera { get { return camera; } }
	public tk2dCamera Tk2dCamera { get { return tk2dCamera; } }

	public tk2dUICamera Tk2dUiCamera { get { return tk2dUiCamera; } }

	public bool InputEnabled
	{
		get { return tk2dUIManager.Instance.InputEnabled; }
		set { tk2dUIManager.Instance.InputEnabled = value; }
	}

	public bool BlockColliderEnabled
	{
		get { return dummyCollider.enabled; }
		set {dummyCollider.enabled = value; }
	}

	[Header ("Camera")]
	[SerializeField] private Camera camera;
	[SerializeField] private tk2dCamera tk2dCamera;
	[SerializeField] private tk2dUICamera tk2dUiCamera;

	//dummy
	[SerializeField] private tk2dBaseSprite dummySprite;
	[SerializeField] private Collider dummyCollider;

	[Space(10)] [Header("Dummy")]
	[SerializeField] private float dummyAlpha = 0.7f;
	[SerializeField] private float dummyShowTime = 0.2f;
	[SerializeField] private float dummyHideTime = 0.1f;

	private Tween dummyTween;

	public virtual void ShowDummy()
	{

		// Kill(false) skips the killed tween's OnComplete, so an interrupted fade-out cannot turn
		// the collider off after a new fade-in has started.
		if (dummyTween != null && dummyTween.IsPlaying())
		{
			dummyTween.Kill(false);
		}

		dummyTween = dummySprite.SetAlpha(dummyAlpha, dummyShowTime)
			.OnStart(() =>
			{
				BlockColliderEnabled = true;
			})
			.OnComplete(() =>
			{
				dummyTween = null;
			});
	}

	public virtual void HideDummy()
	{
		if (dummyTween != null && dummyTween.IsPlaying())
		{
			dummyTween.Kill(false);
		}

		dummyTween = dummySprite.SetAlpha(0, dummyHideTime)
			.OnComplete(() =>
			{
				dummyTween = null;
				BlockColliderEnabled = false;
			});
	}
}
