/*
 * Walks three shop characters to their waypoints over three stages, one stage per RunStage call.
 * The first stage moves the candy character, the second moves candy and corz, and the third moves
 * all three. Each character uses its own waypoint list in order. While a linear move runs, its
 * Animator has isWalking set and happy triggered. isWalking is cleared when the wait that matches
 * the move ends. Each stage then advances currentStage and calls the callback.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Coloring.Shop
{
    public class ShopCharsController : MonoBehaviour
    {
        [Header("Candy")]
        [SerializeField]
        private Transform _candyTransform;
        [SerializeField]
        private Animator _candyAnimator;

        [Header("Corz")]
        [SerializeField]
        private Transform _corzTransform;
        [SerializeField]
        private Animator _corzAnimator;

        [Header("Kompot")]
        [SerializeField]
        private Transform _KompotTransform;
        [SerializeField]
        private Animator _KompotAnimator;

        [SerializeField]
        private List<Transform> _candyWps = new List<Transform>();
        [SerializeField]
        private List<Transform> _corzWps = new List<Transform>();
        [SerializeField]
        private List<Transform> _KompotWps = new List<Transform>();

        /// <summary>
        /// Picks the stage to run. It is advanced before the callback, so a callback that calls
        /// RunStage gets the next stage.
        /// </summary>
        private int currentStage = 0;
        private List<Func<Action, IEnumerator>> stages;

        private void Awake()
        {
            stages = new List<Func<Action, IEnumerator>>()
            {
                FirstStage,
                SecondStage,
                ThrdStage,
            };
        }

        /// <summary>
        /// The stage invokes Callback without a null check, so it must not be null.
        /// </summary>
        public void RunStage(Action Callback)
        {
            StartCoroutine(stages[currentStage].Invoke(Callback));
        }

        IEnumerator FirstStage(Action callback)
        {
            // The target is the waypoint's localPosition, which lines up with the character only
            // when both share a parent.
            _candyTransform.DOLocalMove(_candyWps[0].localPosition, 8).SetEase(Ease.Linear);
            _candyAnimator.SetBool("isWalking", true);
            _candyAnimator.SetTrigger("happy");

            yield return new WaitForSeconds(8);
            _candyAnimator.SetBool("isWalking", false);

            currentStage++;
            callback();
        }

        IEnumerator SecondStage(Action callback)
        {
            _candyTransform.DOLocalMove(_candyWps[1].localPosition, 8).SetEase(Ease.Linear);
            _candyAnimator.SetBool("isWalking", true);
            _candyAnimator.SetTrigger("happy");

            _corzTransform.DOLocalMove(_corzWps[0].localPosition, 8).SetEase(Ease.Linear);
            _corzAnimator.SetBool("isWalking", true);
            _corzAnimator.SetTrigger("happy");


            yield return new WaitForSeconds(8);

            _candyAnimator.SetBool("isWalking", false);
            _corzAnimator.SetBool("isWalking", false);


            currentStage++;
            callback();
        }

        IEnumerator ThrdStage(Action callback)
        {
            _candyTransform.DOLocalMove(_candyWps[2].localPosition, 8).SetEase(Ease.Linear);
            _candyAnimator.SetBool("isWalking", true);
            _candyAnimator.SetTrigger("happy");

            _corzTransform.DOLocalMove(_corzWps[1].localPosition, 8).SetEase(Ease.Linear);
            _corzAnimator.SetBool("isWalking", true);
            _corzAnimator.SetTrigger("happy");

            // Kompot's first leg is 7 s, shorter than the 8 s moves of the other two.
            _KompotTransform.DOLocalMove(_KompotWps[0].localPosition, 7).SetEase(Ease.Linear);
            _KompotAnimator.SetBool("isWalking", true);
            _KompotAnimator.SetTrigger("happy");


            // Timeline: at 7 s Kompot starts a 2 s second leg. At 8 s the moves of candy and corz
            // end and they stop walking. At 9 s Kompot's leg ends and it stops too.
            yield return new WaitForSeconds(7);
            _KompotTransform.DOLocalMove(_KompotWps[1].localPosition, 2).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1);
            _corzAnimator.SetBool("isWalking", false);
            _candyAnimator.SetBool("isWalking", false);

            yield return new WaitForSeconds(1);
            _KompotAnimator.SetBool("isWalking", false);

            currentStage++;
            callback();
        }
    }
}
