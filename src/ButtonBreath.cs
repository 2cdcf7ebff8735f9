using DG.Tweening;
using UnityEngine;

/// <summary>
/// Кнопка с анимированным "дыханием"
/// </summary>
public class ButtonBreath : MonoBehaviour
{
	[SerializeField]private float _breathValue = 1.05f;
	[SerializeField]private bool _autoStart = true;
	
	private bool _breathMustGoOn = true;

	private void OnEnable()
	{
		if(_autoStart)
		{
			// OnDisable cleared _breathMustGoOn, so StartBreath sets it again.
			StartBreath();
		}
	}

	private void OnDisable()
	{
		StopBreath();
	}

	private void OnDestroy()
	{
		if(DOTween.IsTweening(transform))
		{
			DOTween.Kill(transform);
		}
	}

	/// <summary>
	/// A breath still running goes on into the next one, so no second chain starts beside it.
	/// </summary>
	public void StartBreath()
	{
		_breathMustGoOn = true;
		if(!DOTween.IsTweening(transform))
		{
			Breath();
		}
	}

    void Breath()
    {
		if(!_breathMustGoOn)
		{
			return;
		}

        // Two 1.5 s yoyo loops grow to _breathValue and back (3 s per breath), then chain the next
        // breath.
        transform.DOScale(_breathValue, 1.5f).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(Breath);
    }

	public void StopBreath()
	{
		_breathMustGoOn = false;
	}
}
