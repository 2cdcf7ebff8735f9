/*
 * Win popup. On start a coroutine fades the idle faces out, plays a sound and an animation clip
 * and then fades the faces back in, while each fruit transform wanders around its local origin
 * without end. Hiding is a plain base hide unless the optional injected _realEnd flag is true. In
 * that case, after the hide it either shows the push request popup with a callback that loads the
 * coloring chooser, or loads the coloring chooser directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PopupWin : PopupScreenWindow
{
	[Inject] private LevelChanger _levelChanger;
	[Inject] private PopupManager _popupManager;
	[Inject] private ColoringPushRequestChecker _pushRequestChecker;
	[Inject] private InvokeMicroService _invokeMicroService;
	
    [SerializeField] private List<tk2dSprite> _idleFaces = new List<tk2dSprite>();
    [SerializeField] private tk2dSpriteAnimator _animator;
    [Header("Sounds")]
    [SerializeField] private string _miuSound = "miu";
    [SerializeField] private List<Transform> _fruites = new List<Transform>();
    /// <summary>
    /// Stays false when injection provides no value, so the push and level-load branch of OnHide
    /// only runs when true is supplied.
    /// </summary>
    [Inject(Optional = true)] private bool _realEnd = false;

    private void Start()
    {
        StartCoroutine(MiuMiu());
        _fruites.ForEach(FruitsMove);
    }

    /// <summary>
    /// Timeline from start: the faces begin fading at 0.75 s, the sound plays at 0.95 s, the clip
    /// starts at 1.15 s, and at 3.75 s the animator is reset and the faces fade back in.
    /// </summary>
    IEnumerator MiuMiu()
    {
        yield return new WaitForSeconds(0.75f);

        _idleFaces.ForEach(a => a.SetAlpha(0, 0.2f));

        yield return new WaitForSeconds(0.2f);

        SoundManager.PlaySound(_miuSound);

        yield return new WaitForSeconds(0.2f);

        _animator.Play("miumiumiu");

        yield return new WaitForSeconds(2.6f);

        _animator.StopAndResetFrame();

        _idleFaces.ForEach(a => a.SetAlpha(1, 0.2f));
    }

    void FruitsMove(Transform element)
    {
        // SetSpeedBased makes 0.15 a speed rather than a duration. Each leg moves toward a random
        // point within 0.15 units of the local origin, and its completion starts the next leg, so
        // the chain never stops on its own.
        element.DOLocalMove(UnityEngine.Random.insideUnitCircle * 0.15f, 0.15f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => 
        {
            FruitsMove(element);
        });
    }

    protected override void OnHide(Action callback)
    {
        if (_realEnd == false)
        {
            base.OnHide(callback);
            return;
        }
        
        if (_pushRequestChecker.CheckPushRequest())
        {
            base.OnHide(() => 
            {
                if (callback != null)
                    callback();

                // The caller's callback runs first; the push popup is then opened through the
                // invoke service, and the checker is told it was shown.
                _invokeMicroService.Invoke(() =>
                {
                    _popupManager.ShowPopup(PopupId.Push, null, new object[1] { new Action(() => { _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true); }) });
                    _pushRequestChecker.RequestPopupWasShown();
                });
            });
        }
        else
        {
           base.OnHide(() => 
           {
               if (callback != null)
                   callback();

               _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true);
           });
        }
    }
}
