/*
 * Spawns rising balloons at random intervals and pops them on tap. StartBaloonsEmission
 * initializes on first use, keeps the pop callback and starts a coroutine that takes pooled
 * balloons, colours them from the palette and tweens them upward, releasing each to the pool when
 * its tween completes. ClickOnBaloon pops only balloons still moving; Interrupt stops new spawns,
 * not flying ones.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Запускает воздушные шарики в игре.
/// </summary>
public class BaloonEmitter : MonoBehaviour
{
    [Inject]private DiContainer _container;
    [SerializeField]private Baloon _baloonSample;

	[SerializeField]private List<Color> _palette;
	[SerializeField]private List<ParticleSystem> _popEffectSamples;

    [Inject(Id = "LeftBottomAnchor")]private tk2dCameraAnchor _leftBottonAnchor;
    [Inject(Id = "RightTopAnchor")]private tk2dCameraAnchor _rightTopAnchor;

    private Transform _leftBottomAnchorTr;
    private Transform _rightTopAnchorTR;

    private GenericPool<Baloon> _baloonsPool;

	private System.Action _onPop;

    private const string _baloonPopSound = "s_ballon_smash";

    private bool _popCompleted;
	private bool _isInitialized;

#region PublicAPI

	public void StartBaloonsEmission(System.Action onPop)
	{
		if(!_isInitialized)
		{
			Init();
		}

		_onPop = onPop;

		_popCompleted = false;

        // Started by name so that StopCoroutine with the same name in StopBaloonEmission can stop
        // it.
        StartCoroutine("EmissionCoroutine");
	}

	public void Interrupt()
	{
		StopBaloonEmission();
	}

#endregion PublicAPI

	private void StopBaloonEmission()
	{
		StopCoroutine("EmissionCoroutine");
	}

    private IEnumerator EmissionCoroutine()
    {
        while(true)
        {
            var newBaloon = _baloonsPool.GetObjectFromPool();

            var speed = UnityEngine.Random.Range(5f, 10f);

            // Spawn x stays 3 units inside both anchors, y is 2 units below the bottom anchor, and
            // z is up to 5 units above this object's z.
            Vector3 emitPoint = new Vector3
            (
                UnityEngine.Random.Range(_leftBottomAnchorTr.position.x + 3f, _rightTopAnchorTR.position.x - 3f),
                _leftBottonAnchor.transform.position.y - 2f,
                UnityEngine.Random.Range(transform.position.z, transform.position.z + 5)
            );

            newBaloon.Color = _palette.GetRandomItem();

            newBaloon.transform.position = emitPoint;

            // SetSpeedBased turns speed into units per second, so a balloon at 5 needs twice the
            // time of one at 10 for the same rise.
            newBaloon.transform.DOMoveY(_rightTopAnchorTR.position.y + 5f, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(()=> { _baloonsPool.ReleaseObject(newBaloon); });

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.4f));
        }
    }

	public void ClickOnBaloon(Baloon baloon)
	{
		if(DOTween.IsTweening(baloon.transform))
		{
			// The effect is taken at the index of the balloon's colour in the palette, so the two
			// lists must stay in step.
			var effect = Instantiate(_popEffectSamples[_palette.FindIndex((Color obj) => obj == baloon.Color)]);

			effect.transform.position = baloon.transform.position;

			// Killing with complete set to true fires OnComplete, which returns the balloon to the
			// pool and ends its tweening, so a second tap does nothing.
			DOTween.Kill(baloon.transform, true);

			effect.Play();

			SoundManager.PlaySound("baloon_pop");

			if (_onPop != null)
			{
				_onPop();
			}
		}
	}

    void Init()
    {
        _baloonsPool = new GenericPool<Baloon>(_container, _baloonSample.gameObject, 10, transform);

        _rightTopAnchorTR = _rightTopAnchor.transform;

        _leftBottomAnchorTr = _leftBottonAnchor.transform;

		_isInitialized = true;
    }

	void Start()
	{
		if(!_isInitialized)
		{
			Init();
		}
	}	
}
