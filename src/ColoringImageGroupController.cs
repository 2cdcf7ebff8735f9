/*
 * Controls one paintable group of up to two stages, the main image and then the secondary image.
 * It tracks the current stage, the pick button, and a state bubble whose kind depends on the lock
 * state. SetBindings must run before Init, because Init asks ColoringController for a bubble.
 * Painting calls PrepeareForPainting and StartPaint, may move between stages, and ends through
 * CompletePaint, DeclinePaint, DeclineBuy or WatchAdsFailed. Each ending sends every stage back to
 * the first one and raises the matching event.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class ColoringImageGroupController : MonoBehaviour
{
    // events
    public event Action OnStartPainting;
    public event Action OnCompletePainting;
    public event Action OnDeclinePainting;
    public event Action OnDeclineBuy;
    public event Action OnWatchAdsFailed;

    // binds
    private IContentService _contentService;

    // props
    [SerializeField] private ColoringImageGroupState _state = ColoringImageGroupState.Free;
    [SerializeField] private ColoringPickGroupButton _pickButton;
    [SerializeField] private ColoringImagePaintController _mainImage;
    [SerializeField] private ColoringImagePaintController _secondaryImage;

    [Space(10), Header("Camera params"), SerializeField]private Transform _cameraPivot;
    [SerializeField] private float _cameraZoom = 1f;

    [SerializeField] private Transform _stateBubblePivot;
    
    private ColoringController _coloringController;
    private ColoringPickGroupButton _bubble;
    /// <summary>
    /// Index into _paintingStages, where 0 is the main image.
    /// </summary>
    private int _currentStageNumber;
    private List<ColoringImagePaintController> _paintingStages;
    private bool _pickDisabled;
    private bool _adsWatched;

    // accessors
    public ColoringImageGroupState State => _state;
    public ColoringImagePaintController MainImage => _mainImage;
    public ColoringImagePaintController SecondaryImage => _secondaryImage;
    public Transform CameraPivot => _cameraPivot;
    public float CameraZoom => _cameraZoom;

    /// <summary>
    /// Throws until Init has built _paintingStages.
    /// </summary>
    public ColoringImagePaintController CurrentStage => _paintingStages[_currentStageNumber];
    public bool HasPreviousStage => _currentStageNumber > 0;
    /// <summary>
    /// With two stages, index 0 has a next stage and index 1 does not.
    /// </summary>
    public bool HasNextStage => _currentStageNumber + 1 < _paintingStages.Count;
    public bool PickDisabled
    {
        get { return _pickDisabled; }
        set { _pickDisabled = value; }
    }
    public void SelectPreviousStage()
    {
        if (HasPreviousStage)
        {
            // The stage being left is reverted before the index moves back.
            CurrentStage.ReturnToPreviousState();
            _currentStageNumber--;
        }
    }

    public void SelectNextStage()
    {
        if (HasNextStage) _currentStageNumber++;
    }

    private void SelectDefaultStage()
    {
        _currentStageNumber = 0;
    }

    public bool AdsWatched
    {
        get { return _adsWatched; }
        set
        {
            _adsWatched = value;

            // Only setting it to true replaces the bubble, so that GetRightBubble now hands out
            // the free one.
            if (value == true)
                ResetBubble();
        }
    }

    public virtual bool IsCurrentStagePainted => CurrentStage.IsPainted;
    public virtual bool IsGroupCompleteColoring
    {
        get
        {
            // While an InApp group is locked, declining the purchase on every stage counts as
            // complete. Otherwise every stage must be fully colored.
            if (State == ColoringImageGroupState.InApp && !_contentService.IsPaidVersion && !_contentService.IsUnlockAll)
                return _paintingStages.TrueForAll(obj => obj.IsDeclinedBuy);

            return _paintingStages.TrueForAll(obj => obj.IsCompleteColoring);
        }
    } 

    public void PrepeareForPainting()
    {
        CurrentStage.PrepeareForPainting();
    }

    public void OnUnlockAll()
    {
        ResetBubble();
    }
    
    public void Init()
    {
        if (_bubble == null)
            InitBubble();
        
        // The stage list is built once and kept if it already has stages. The main image comes
        // first, so it is stage 0.
        if (_paintingStages.IsNullOrEmpty())
        {
            _paintingStages = new List<ColoringImagePaintController>();

            if (_mainImage != null)
                _paintingStages.Add(_mainImage);
            if (_secondaryImage != null)
                _paintingStages.Add(_secondaryImage);
        }
    }

    public void SetForAds()
    {
        _state = ColoringImageGroupState.Ads;
    }
    
    public void SetBindings(IContentService contentService, ColoringController coloringController)
    {
        _contentService = contentService;
        _coloringController = coloringController;
        
        _pickButton.SetBinding(coloringController, this);
    }
    
    private void InitBubble()
    {
        _bubble = GetNewBubble();
    }

    private void ResetBubble()
    {
        // The new bubble takes the old one's scale, so a visible bubble stays visible. Without an
        // old bubble it starts at zero scale.
        Vector3 scale = Vector3.zero;
        if(_bubble != null)
        {
            scale = _bubble.transform.localScale;
            _bubble.gameObject.SetActive(false);
            Destroy(_bubble.gameObject);
        }

        _bubble = GetNewBubble();
        _bubble.transform.localScale = scale;
    }

    private ColoringPickGroupButton GetNewBubble()
    {
        var newBubble = _coloringController.GetRightBubble(this);
        newBubble.SetBinding(_coloringController, this);
        // Without a pivot, the bubble sits under this object, moved 10 units back along local z.
        if (_stateBubblePivot == null)
        {
            newBubble.transform.SetParent(transform);
            newBubble.transform.localPosition = Vector3.forward * (-10);
        }
        else
        {
            newBubble.transform.SetParent(_stateBubblePivot);
            newBubble.transform.localPosition = Vector3.zero;
        }
        // New bubbles start hidden, and ShowBubble scales them up.
        newBubble.transform.localScale = Vector3.zero;

        return newBubble;
    }

    public void ActivatePickButton()
    {
        _pickButton.Activate();

        ShowBubble();
    }

    public void DeactivatePickButton()
    {
        _pickButton.Deactivate();

        HideBubble();
    }

    private void HideBubble()
    {
        if (_bubble == null) return;

        _bubble.transform.DOScale(Vector3.zero, .5f).SetEase(Ease.Linear);
    }

    private void ShowBubble()
    {
        // Completed groups show no bubble. This assumes Init has already created _bubble.
        if (IsGroupCompleteColoring) return;

        _bubble.transform.DOScale(Vector3.one, .5f).SetEase(Ease.OutQuad);
    }
    
    public void StartPaint()
    {
        OnStartPainting?.Invoke();
    }

    public void CompletePaint()
    {
        _paintingStages.ForEach(obj => obj.CompletePaint());
        // Every ending sends the group back to stage 0, so the next painting starts at the main
        // image.
        SelectDefaultStage();

        OnCompletePainting?.Invoke();
    }
    
    public void WatchAdsFailed()
    {
        _paintingStages.ForEach(obj => obj.WatchAdsFailed());
        SelectDefaultStage();

        OnWatchAdsFailed?.Invoke();

        HideBubble();
    }
    
    public void DeclineBuy()
    {
        _paintingStages.ForEach(obj => obj.DeclineBuy());
        SelectDefaultStage();

        OnDeclineBuy?.Invoke();
        
        HideBubble();
    }

    public void DeclinePaint()
    {
        _paintingStages.ForEach(obj => obj.DeclinePaint());
        SelectDefaultStage();

        // Canceling a group whose stages all count as complete still raises the complete event.
        if (IsGroupCompleteColoring)
            OnCompletePainting?.Invoke();
        else
            OnDeclinePainting?.Invoke();
    }

    public void Reset()
    {
        _paintingStages.ForEach(obj => obj.ResetToPreviousState());
        
        if (IsGroupCompleteColoring)
            OnCompletePainting?.Invoke();
    }
    
    public void PaintToRandomColor()
    {
        _paintingStages.ForEach(obj =>
        {
            // Hue is random between 0 and 1; saturation and value take ColorHSV's default ranges.
            obj.ApplyColor(UnityEngine.Random.ColorHSV(0f, 1f));
            obj.CompletePaint();
        });
    }
}
