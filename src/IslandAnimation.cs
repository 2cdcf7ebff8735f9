using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class IslandAnimation : MonoBehaviour 
{
	[SerializeField]
	private ButtonPlay buttonPlay;
	[SerializeField] 
	private Transform label;
	[SerializeField]
	private BoxCollider _collider;

	[SerializeField] 
	private SoftClosingScroll scroll;
	[SerializeField]
	private int id;
	[SerializeField]
	private bool _isAvailable = true;

	private bool isAnimating;

	private void OnEnable()
	{
		// Endless 0.2 unit bob with a random 1.5–2 s period, so islands stay out of step; started
		// once, as it goes on while the island is disabled.
		if (!DOTween.IsTweening(label))
			label.DOLocalMoveY(label.localPosition.y-0.2f, Random.Range(1.5f, 2.0f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		scroll.OnStartMoving += SetAnim;
	}
	
	private void OnDisable()
	{
		scroll.OnStartMoving -= SetAnim;
	}
	

	/// <summary>
	/// Only the island matching the scroll's CurrentID pulses and accepts clicks.
	/// </summary>
	private void SetAnim()
	{
		if (scroll.CurrentID != id)
		{
			StopAnimation();
		}
		else
		{
			StartAnimation();
		}
	}

	private void StartAnimation()
	{
		// Unavailable islands never toggle; isAnimating stops repeated starts or stops.
		if (!_isAvailable || isAnimating)
		{
			return;
		}
		isAnimating = true;
		buttonPlay.StartPulse();
		_collider.enabled = true;
	}
	
	private void StopAnimation()
	{
		if (!_isAvailable || !isAnimating)
		{
			return;
		}
		isAnimating = false;
		buttonPlay.StopPulse();
		_collider.enabled = false;
	}
}
