/*
 * Blinks a frog's eyes in an endless loop. The eye and eyeball sprites fade out together, stay
 * hidden, fade back in, then wait. Enabling again restarts the loop, and disabling pauses it with
 * both sprites set back to full alpha.
 */
using DG.Tweening;
using UnityEngine;
using Coloring.Picnic;

public class FrogAnimController : ColoringObjAnimController
{
    [SerializeField] private float blinkingInterval = 5f;
    [SerializeField] tk2dSprite eyesSprite = new tk2dSprite();
    [SerializeField] tk2dSprite eyeBalls = new tk2dSprite();

    private Sequence anim;
    protected override void EnableAnimation()
    {
        base.EnableAnimation();
       
        if (anim == null)
        {
            // One loop is 0.5 s fade out, 0.5 s closed, 0.5 s fade in, then blinkingInterval: 6.5
            // s with the default 5.
            anim = DOTween.Sequence()
                .Append(
                    DOTween.Sequence()
                        .Append(DOTween.ToAlpha(() => eyesSprite.color, x => eyesSprite.color = x, 0, 0.5f))
                        .Join(DOTween.ToAlpha(() => eyeBalls.color, x => eyeBalls.color = x, 0, 0.5f)).AppendInterval(0.5f)
                        .Append(DOTween.ToAlpha(() => eyesSprite.color, x => eyesSprite.color = x, 1, 0.5f))
                        .Join(DOTween.ToAlpha(() => eyeBalls.color, x => eyeBalls.color = x, 1, 0.5f)))
                .AppendInterval(blinkingInterval)
                .SetLoops(-1);
            anim.Play();
        }
        else
        {
            // The loop is rewound to its start rather than resumed mid-blink.
            anim.Restart(true, -1);
        }
    }

    protected override void DisableAnimation()
    {
        if (isAnimationPlaying)
        {
            anim.Pause();
            // Completing the new tween at once sets alpha 1 right away, so a pause mid-blink does
            // not leave the eyes faded.
            DOTween.ToAlpha(() => eyesSprite.color, x => eyesSprite.color = x, 1, 0.5f).Complete();
            DOTween.ToAlpha(() => eyeBalls.color, x => eyeBalls.color = x, 1, 0.5f).Complete();
        }

        base.DisableAnimation();
    }
}
