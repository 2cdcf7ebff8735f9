/*
 * Keeps the listed transforms drifting, each with an endless, linear position shake of 30 to 35
 * seconds and 0.3 units on x and y.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Animations
{
    public class PopupWinDecoAnimation : MonoBehaviour
    {
        [SerializeField]
        List<Transform> objts = new List<Transform>();

        private void Start()
        {
            objts.ForEach(a =>
            {
               a.DOShakePosition(UnityEngine.Random.Range(30f, 35f), new Vector3(0.3f, 0.3f, 0f), 1, 90, false, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            });
        }

        /// <summary>
        /// Editor menu command; GetComponentsInChildren also returns this object's own Transform,
        /// so it shakes too.
        /// </summary>
        [ContextMenu("GetChilds")]
        void GetChilds()
        {
            objts = new List<Transform>();
            objts.AddRange(GetComponentsInChildren<Transform>());
        }
    }
}
