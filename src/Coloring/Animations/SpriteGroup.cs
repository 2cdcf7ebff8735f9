/*
 * Fades a group of sprites in or out over _timeShowHide seconds and plays or stops its particles
 * to match. Show and Hide flip _isShowed at once, so a call for the state already set is ignored,
 * and each stops any running fade before starting its own. After the wait, AnimationAlpha raises
 * OnShow or OnHided and then the optional callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Coloring.Animations
{
    public class SpriteGroup : MonoBehaviour
    {
        [SerializeField]
        List<tk2dBaseSprite> _sprites = new List<tk2dBaseSprite>();

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check, as
        /// AnimationAlpha does with OnShow and OnHided.
        /// </summary>
        public event System.Action OnStartShow = () => { };
        public event System.Action OnStartHide = () => { };
        public event System.Action OnHided = () => { };
        public event System.Action OnShow = () => { };

        [SerializeField]
        List<ParticleSystem> particles = new List<ParticleSystem>();

        [SerializeField]
        private float _timeShowHide = 1f;

        private bool _isAnimating = false;

        /// <summary>
        /// The group counts as visible at start unless set otherwise here or by the Hide all
        /// sprites menu command.
        /// </summary>
        [SerializeField]
        private bool _isShowed = true;

        [ContextMenu("Get All Sprites")]
        void GetAllSprites()
        {
            _sprites = new List<tk2dBaseSprite>();
            _sprites.AddRange(GetComponentsInChildren<tk2dBaseSprite>());

            particles = new List<ParticleSystem>();
            particles.AddRange(GetComponentsInChildren<ParticleSystem>());
        }

        [ContextMenu("Hide all sprites")]
        private void HideAllSprites()
        {
            // Alpha 0 with a time of 0, and _isShowed cleared so a later Show is not ignored.
            _sprites.ForEach(a => a.SetAlpha(0, 0));
            _isShowed = false;
        }

        public void Hide(System.Action callback = null)
        {
            if (_isAnimating || !_isShowed) return;
            _isShowed = false;
            // A Show fade still running is stopped, so its events do not fire after this Hide.
            StopAllCoroutines();
            StartCoroutine(AnimationAlpha(0, OnHided, callback));
            particles.ForEach(a => 
            {
                a.Stop();
            });
        }

        public void Show (System.Action callback = null)
        {
            if (_isAnimating || _isShowed) return;
            _isShowed = true;
            particles.ForEach(a => { a.Play(); });
            // A Hide fade still running is stopped, so its events do not fire after this Show.
            StopAllCoroutines();
            StartCoroutine(AnimationAlpha(1, OnShow, callback));
        }

        IEnumerator AnimationAlpha(float alphaSet, System.Action  currentEvent, System.Action callback = null)
        {
            // SetAlpha gets the same time the coroutine then waits, so the events are raised once
            // that time has passed.
            _sprites.ForEach(a => a.SetAlpha(alphaSet, _timeShowHide));
            yield return new WaitForSeconds(_timeShowHide);

            _isAnimating = false;
            currentEvent();
            if (callback != null) callback();
        }
    }
}
