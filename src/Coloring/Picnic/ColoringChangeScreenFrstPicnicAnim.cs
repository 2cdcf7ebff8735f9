/*
 * Runs the car's current stage and, once the car starts moving, pans the sky and the main camera
 * to the target x over 4 s. onComplete fires when the car reports that its stage has ended.
 */
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class ColoringChangeScreenFrstPicnicAnim : ColoringChangeScreenAnimation
    {
        [SerializeField]
        private PicnicCarController _car;
        [SerializeField]
        private Transform newMainCameraPos;
        [SerializeField]
        private Transform skyParent;

        public override void ChangeZone(System.Action onComplete)
        {
            _car.RunStage(delegate
            {
                skyParent.DOMoveX(newMainCameraPos.position.x, 4f).SetEase(Ease.InOutCubic);
                _mainCamera.DOMoveX(newMainCameraPos.position.x, 4f).SetEase(Ease.InOutCubic);
            }, delegate
            {
                onComplete();
            });
        }
    }
}
