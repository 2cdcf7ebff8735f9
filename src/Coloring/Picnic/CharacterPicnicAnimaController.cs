/*
 * Runs a character's idle loop: a coroutine blinks the eyes by swapping the open-eye face and
 * pupils with a closed-eye face, and two optional endless DOTween sequences sway the body pivot
 * and the tail. Idle begins from Start when no sprite group is assigned, or otherwise from Show
 * through the group's callback. Each call to StartIdleAnimation starts a new coroutine and new
 * sequences and overwrites the stored handles; nothing in this class stops them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class CharacterPicnicAnimaController : MonoBehaviour
    {
        [SerializeField] private Animations.SpriteGroup spriteGroup;
        [Header("Face")][SerializeField] private tk2dSprite baseEyeFace;
        [SerializeField] private tk2dSprite closedEyeFace;
        [SerializeField] private List<tk2dSprite> pupils = new List<tk2dSprite>();

        [Header("Body")][SerializeField] private Transform bodyPivot;

        [Header("Tail")][SerializeField] private Transform tail;

        [Header("Settings")][SerializeField] private float eyesBlinkCD = 4;
        [SerializeField] private float anglePendulum;
        [SerializeField] private float timePendulum;
        [SerializeField] private float tailAngle;
        [SerializeField] private float tailTime = 2;


        private Coroutine animEyeBlinking;
        private Sequence animPendulum;
        private Sequence animTail;

        private void Start()
        {
            if (spriteGroup == null)
            {
                // Show requires spriteGroup, so without a group idle begins at once.
                StartIdleAnimation();
            }
        }

        public void Show()
        {
               // StartIdleAnimation is handed to the group's Show as a callback, so idle starts
               // only when the group invokes it.
               spriteGroup.Show(StartIdleAnimation); 
        }

        private void StartIdleAnimation()
        {
            animEyeBlinking = StartCoroutine(blinkingEyes());
            // A zero angle skips the sway, so bodyPivot need not be set then. The three relative
            // steps add -a/2, +a and -a/2, a net of zero, so every loop ends where it began: with
            // anglePendulum 10 and timePendulum 2 the pivot goes to -5 in 1 s, to +5 in 2 s and
            // back to 0 in 1 s.
            if (anglePendulum != 0)
            {
                animPendulum = DOTween.Sequence()
                    .Append(bodyPivot.DOLocalRotate(new Vector3(0, 0, -anglePendulum / 2), timePendulum / 2, RotateMode.LocalAxisAdd).SetEase(Ease.OutCubic))
                    .Append(bodyPivot.DOLocalRotate(new Vector3(0, 0, anglePendulum), timePendulum, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic))
                    .Append(bodyPivot.DOLocalRotate(new Vector3(0, 0, -anglePendulum / 2), timePendulum / 2, RotateMode.LocalAxisAdd).SetEase(Ease.InCubic))
                    .SetLoops(-1);
                animPendulum.Play();
            }

            // The tail is gated on its Transform, not its angle, and uses the same zero-sum
            // pattern as the body: with defaults tailTime 2 a loop takes 1 + 2 + 1 = 4 s.
            if (tail != null)
            {
                animTail = DOTween.Sequence()
                    .Append(tail.DOLocalRotate(new Vector3(0, 0, -tailAngle / 2), tailTime / 2, RotateMode.LocalAxisAdd).SetEase(Ease.OutCubic))
                    .Append(tail.DOLocalRotate(new Vector3(0, 0, tailAngle), tailTime, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic))
                    .Append(tail.DOLocalRotate(new Vector3(0, 0, -tailAngle / 2), tailTime / 2, RotateMode.LocalAxisAdd).SetEase(Ease.InCubic))
                    .SetLoops(-1);
                animTail.Play();
            }
        }

        /// <summary>
        /// Loops until the coroutine is stopped with the object: wait eyesBlinkCD, show closed eyes
        /// for 0.1 s, then reopen and hold 0.1 s, so one cycle with the default is about 4.2 s.
        /// </summary>
        IEnumerator blinkingEyes()
        {
            while (true)
            {
                yield return new WaitForSeconds(eyesBlinkCD);
                baseEyeFace.SetAlpha(0,0.1f);
                pupils.ForEach(
                    delegate(tk2dSprite a)
                    {
                        a.SetAlpha(0, 0.1f);
                    });
                
                closedEyeFace.SetAlpha(1,0.1f);
                yield return new WaitForSeconds(0.1f);
                baseEyeFace.SetAlpha(1,0.1f);
                pupils.ForEach(
                    delegate(tk2dSprite a)
                    {
                        a.SetAlpha(1, 0.1f);
                    });
                closedEyeFace.SetAlpha(0,0.1f);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
