/*
 * Pans the main camera linearly to the target x over 8 s while the characters run their current
 * stage. Completion is reported when that stage's callback fires.
 */
using System;
using UnityEngine;
using DG.Tweening;
namespace Coloring.Shop
{
    public class ShopChangeScreenController : ColoringChangeScreenAnimation
    {
        [SerializeField]
        private ShopCharsController _charsController;
        [SerializeField]
        private Transform newMainCameraPos;

        public override void ChangeZone(Action onComplete)
        {
            _mainCamera.DOMoveX(newMainCameraPos.position.x, 8).SetEase(Ease.Linear); 
            _charsController.RunStage(delegate
            {
                onComplete();
            });
        }
    }
}
