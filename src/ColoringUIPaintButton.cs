/*
 * When pressed, applies the button's color to the image given by SetPaintingImage and plays its
 * paint sound unless that sound is already playing. It also flies a copy of the instrument sprite
 * toward the image and has the UI controller recheck the next and previous buttons. Activate and
 * Deactivate switch the collider so presses can be blocked while the palettes are hidden.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class ColoringUIPaintButton : AbstractButton {

    [Inject(Id = "GUICamera")]
    private tk2dCamera GUICamera;
    [Inject]
    private ColoringUIController _uiController;

    [SerializeField] private Color _color;
    [SerializeField] private string _paintSoundID;
    [SerializeField] private tk2dSprite _instrument;

    private const string _paintSoundTag = "PaintSound";

    private ColoringImagePaintController _currentPaintingImage;

    public Transform IconTransform
    {
        get { return _instrument.transform; }
    }

    protected override void ButtonAction()
    {

        _currentPaintingImage.ApplyColor(_color);
        if (!SoundManager.IsPlayed(_paintSoundID))
        {
            SoundManager.PlaySound(_paintSoundID);
        }
        MoveInstrumentToTarget();
        _uiController.CheckPaintedImage();

    }

    private void MoveInstrumentToTarget () {
        var instrumentCopy = Instantiate(_instrument);
        instrumentCopy.transform.SetParent(_instrument.transform.parent);
        instrumentCopy.transform.position = _instrument.transform.position;
        instrumentCopy.transform.rotation = _instrument.transform.rotation;
        instrumentCopy.transform.localScale = _instrument.transform.localScale;
        // The image lives in the main camera's world and the instrument in the GUI camera's.
        // Passing through screen space finds the GUI-world point over the image, and keeping the
        // copy's z holds it on its own layer.
        var tempCameraPoint = Camera.main.WorldToScreenPoint(_currentPaintingImage.transform.position);
        Vector3 vec = GUICamera.ScreenCamera.ScreenToWorldPoint(tempCameraPoint);
        vec.z = instrumentCopy.transform.position.z;
        instrumentCopy.SetAlpha(0, 0.5f);
        instrumentCopy.transform.DOMove(vec, 0.51f).SetEase(Ease.OutCubic).OnComplete(() => {
            // The copy is removed when its flight ends, so each press leaves nothing behind.
            Destroy(instrumentCopy.gameObject);
        });
    }

    public void SetPaintingImage (ColoringImageGroupController currentPaintingGroupController, ColoringImagePaintController currentPaintingImage) {
        _currentPaintingImage = currentPaintingImage;
    }

    public void Activate() {
        Collider.enabled = true;
    }

    public void Deactivate() {
        Collider.enabled = false;
    }



}
