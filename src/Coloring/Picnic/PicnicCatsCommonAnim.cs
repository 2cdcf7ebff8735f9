/*
 * Animates one cat's face and fades the whole cat in or out. An optional blink loop swaps the
 * open-eye and closed-eye sprites. isPlaying is the shared flag: Start or
 * SetAnimationPlaying(true) launches the EyeClosing coroutine. Stopping kills the last blink
 * tweens and forces the open eyes visible and the closed eyes hidden. Hide stops the blinking
 * first and then fades everything out from its callback. Show fades in and restarts blinking only
 * when the open eyes are fully shown. Pupils are optional: a null pupilsLeft skips both pupil
 * sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Coloring.Picnic
{
    public class PicnicCatsCommonAnim : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite catEyesOpen, catEyesClosed, pupilsLeft, pupilsRight;

        [SerializeField]
        private List<tk2dSprite> otherSprites = new List<tk2dSprite>();

        /// <summary>
        /// The value set in the Inspector decides whether blinking starts in Start.
        /// </summary>
        [SerializeField]
        private bool isPlaying;
        /// <summary>
        /// Handle kept for StopCoroutine. It is assigned only when blinking starts.
        /// </summary>
        private Coroutine anima;

        /// <summary>
        /// These hold the latest blink tweens so that stopping can kill them mid-blink.
        /// </summary>
        Tween openEyesTween;
        Tween closeEyesTween;
        Tween pupilsLeftTween;
        Tween pupilsRightTween;

        private void Start()
        {
            if (isPlaying)
            {
                anima = StartCoroutine(EyeClosing());
            }
        }

        private IEnumerator EyeClosing()
        {
            while (isPlaying)
            {
                // One cycle is a 0–3 s random wait, then 0.1 s with the eyes shut, then 2.1 s
                // open. Blinks therefore start between 2.2 and 5.2 s apart.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f));

                openEyesTween = catEyesOpen.SetAlpha(0);
                closeEyesTween = catEyesClosed.SetAlpha(1);

                // pupilsRight is assumed to be set whenever pupilsLeft is.
                if (pupilsLeft != null)
                {
                    pupilsLeftTween = pupilsLeft.SetAlpha(0);
                    pupilsRightTween = pupilsRight.SetAlpha(0);
                }

                yield return new WaitForSeconds(0.1f);

                openEyesTween = catEyesOpen.SetAlpha(1);
                closeEyesTween = catEyesClosed.SetAlpha(0);

                if (pupilsLeft != null)
                {
                    pupilsLeftTween = pupilsLeft.SetAlpha(1);
                    pupilsRightTween = pupilsRight.SetAlpha(1); 
                }

                yield return new WaitForSeconds(2.1f);
            }
        }

        /// <summary>
        /// A repeated call with the current state changes nothing and invokes Callback at once, so
        /// callers waiting on it still get their signal.
        /// </summary>
        public void SetAnimationPlaying(bool _value, Action Callback = null)
        {
            if (_value == isPlaying)
            {
                Callback?.Invoke();
                return;
            }

            if (Callback == null)
            {
                // A no-op stands in so that both branches below can call or pass Callback without
                // a null check.
                Callback = () => { };
            }

            if (_value)
            {
                isPlaying = true;
                anima = StartCoroutine(EyeClosing());
                Callback();

            }
            else
            {
                // Kill(false) stops a blink tween where it is, without jumping to its end. The
                // alphas set below then restore open eyes.
                openEyesTween.Kill(false);
                closeEyesTween.Kill(false);
                StopCoroutine(anima);
                catEyesClosed.SetAlpha(0);
                // Callback fires when this open-eye fade ends, not right away.
                catEyesOpen.SetAlpha(1, callback : Callback);

                if (pupilsLeft != null)
                {
                    pupilsLeftTween.Kill(false);
                    pupilsRightTween.Kill(false);
                    pupilsLeft.SetAlpha(1);
                    pupilsRight.SetAlpha(1);
                }

                // Cleared last, after every sprite has been reset.
                isPlaying = false;
            }
        }

        /// <summary>
        /// Fades everything out over 1 s, after first stopping the blink if it runs.
        /// </summary>
        public void Hide(Action Callback = null)
        {
            // These fades run only once blinking has stopped, so no late blink tween can make the
            // eyes visible again.
            Action callback = () => {
                catEyesClosed.SetAlpha(0, 1);
                catEyesOpen.SetAlpha(0, 1, Callback);

                if (pupilsLeft != null)
                {
                    pupilsLeft.SetAlpha(0, 1);
                    pupilsRight.SetAlpha(0, 1);
                }

                otherSprites.ForEach(delegate (tk2dSprite a)
                {
                    a.SetAlpha(0, 1);
                });
            };

            SetAnimationPlaying(false, callback);
        }

        public void Show()
        {
            if (pupilsLeft != null)
            {
                pupilsLeft.SetAlpha(1, 1);
                pupilsRight.SetAlpha(1, 1);
            }

                // Blinking resumes when the open-eye fade ends. If blinking is already on,
                // SetAnimationPlaying only returns.
                catEyesOpen.SetAlpha(1, 1, delegate
                {
                    SetAnimationPlaying(true);
                });

            otherSprites.ForEach(delegate (tk2dSprite a)
            {
                a.SetAlpha(1, 1);
            });
        }

        /// <summary>
        /// Hides the cat at once: every alpha is set with a zero second argument, and no callback
        /// is taken.
        /// </summary>
        public void MomentalHide()
        {
            // The coroutine is stopped only when blinking is on, because anima is set only when
            // blinking starts.
            if (isPlaying)
            {
                StopCoroutine(anima);
                isPlaying = false;
            }

            if (pupilsLeft != null)
            {
                pupilsLeftTween.Kill(false);
                pupilsRightTween.Kill(false);
                pupilsLeft.SetAlpha(0, 0);
                pupilsRight.SetAlpha(0, 0);
            }

            openEyesTween.Kill(false);
            closeEyesTween.Kill(false);
            catEyesClosed.SetAlpha(0, 0);
            catEyesOpen.SetAlpha(0, 0);

            otherSprites.ForEach(delegate (tk2dSprite a)
                {
                    a.SetAlpha(0, 0);
                });
        }
    }
}
