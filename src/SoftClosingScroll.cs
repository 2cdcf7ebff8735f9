/*
 * Paged horizontal scroller. A touch drag moves _scrollableObject along x within its clamp range,
 * and on release it tweens to a page: the neighbour after a fast flick, or else the nearest page.
 * Page n sits at x = n * _offset, and the left and right buttons step one page. Input is ignored
 * while a page tween runs or any popup is open, and OnStartMoving fires each time a page change
 * begins.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class SoftClosingScroll : MonoBehaviour {

    #region dependencies
    [Zenject.Inject]
    private readonly PopupManager _popupManager;
    #endregion

    [SerializeField]
    protected Camera _camera;
    [SerializeField]
    protected tk2dCamera _TK2DCamera;
    [SerializeField]
    protected Transform _scrollableObject;
    [SerializeField]
    protected float _offset;

    /// <summary>
    /// Page count used for the bounds in MoveToPos and for flicks. It is set separately from
    /// _items.
    /// </summary>
    [SerializeField]
    private int _elemsCount = 1;
    [SerializeField]
    private float _scrollLenght;
    [SerializeField]
    private float _smoothScrollTime = 0.2f;
    [SerializeField]
    private Ease _moveModel;
    /// <summary>
    /// Cleared while a page tween runs, which stops Update from handling touches.
    /// </summary>
    public bool IsScrollActive = true;

    protected int _currentID;

    public int CurrentID {get { return _currentID; } }

    [Header("Aspect ratio 4x3")]
    [SerializeField]
    private List<Transform> _items = new List<Transform>();
    [SerializeField]    
    private bool enableCorrection = true;
    [SerializeField]
    private float scaleItems = 0.8f;

    [Header("button Contoll")]
    [SerializeField]
    tk2dUIItem toRigthButton;
    [SerializeField]
    tk2dUIItem toLeftButton;

    protected bool _isScrolling = false;

    //cashe
    private float _deltaPos;
    Vector3 _startTouchPos;
    Vector3 _currentTouchPos;
    float _touchLenght = 0;
    float _timeOnTapBegin;
    float _timeOnTapEnd;
    Tween _tween;

    /// <summary>
    /// Starts with an empty handler, so invoking it with no subscribers does not throw.
    /// </summary>
    public event Action OnStartMoving = new Action(() => { });


    private Action InputMethod {
        get {
            return TouchInput;
        }
    }


    void Start()
    {
        // Example: an _offset of -10 with scaleItems 0.8 becomes -8. With 5 items they are placed
        // at x 0, 8, 16, 24 and 32 at scale 0.8, and _scrollLenght becomes 32.
        if (enableCorrection && DeviceInfo.DeviceAspectRatio == DeviceAspectRatio.ratio_4x3)
        {
            _offset = _offset * scaleItems;
            float offsetObject = Mathf.Abs(_offset);

			_scrollLenght = offsetObject * (_items.Count - 1);
			int i = 0;
            _items.ForEach(a => {
                a.localPosition = new Vector3(offsetObject * (i++), a.localPosition.y, a.localPosition.z);
                a.localScale = new Vector3(scaleItems, scaleItems, 1f);
            });
        }
		OnStart();
		InitStartPos();
		OnStartMoving();
    }

    void OnStart() {
    }

    void OnEnable() {
        toRigthButton.OnClick += ToRight;
        toLeftButton.OnClick += ToLeft;
    }

    void OnDisable() {
        toRigthButton.OnClick -= ToRight;
        toLeftButton.OnClick -= ToLeft;
    }

    void InitStartPos() {
        // Works out the current page from the start position: x -16 with _offset -8 gives page 2.
        _currentID = Mathf.Abs(Mathf.RoundToInt(_scrollableObject.transform.localPosition.x / _offset));            
    }

	void Update()
	{
        if (IsScrollActive && !_popupManager.IsAnyPopupsOpened)
        {
            // Input
            OnUpdate();
            InputMethod();
            OnUpdateIsScrollActive();
        }
	}


    #region Input
    void TouchInput()
    {
        // Only the touch with fingerId 0 drives scrolling. Other fingers are ignored.
        if (Input.touchCount > 0 && Input.GetTouch(0).fingerId == 0)
        {
            Touch touch = Input.GetTouch(0);
            _currentTouchPos = _camera.ScreenToWorldPoint(touch.position);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    OnScrollStart();
                    break;
                case TouchPhase.Moved:
                    OnScroll();
                    break;
                case TouchPhase.Ended:
                    OnScrollEnd();
                    break;
            }
        }
    }

    void MouseInput()
    {
        _currentTouchPos = _camera.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0)) {
            OnScrollStart();
        }
        if (Input.GetMouseButton(0)) {
            OnScroll();
        }
        if (Input.GetMouseButtonUp(0)) {
            OnScrollEnd();
        }
    }
    #endregion

	#region Scroll
    private void OnScrollStart() {
        if(_tween != null) {
			// A new touch kills any running page tween, so the drag takes over from the current
			// position.
			DOTween.Kill(_tween);
        }

		_startTouchPos = _currentTouchPos;
		// Keeps the offset between the finger and the object, so the object does not jump to the
		// finger.
		_deltaPos = _startTouchPos.x - _scrollableObject.transform.localPosition.x;
        _timeOnTapBegin = Time.time;
    }

    private void OnScroll()
    {
        // A move counts as scrolling only once it passes 0.1 world units.
        if (!_isScrolling && Mathf.Abs(_startTouchPos.x - _currentTouchPos.x) > 0.1f) {
            _isScrolling = true;
            OnStartScroll();
        }

        // The position is clamped between -_scrollLenght and 0, so pages are expected at zero or
        // negative x.
        _scrollableObject.transform.localPosition = new Vector3(Mathf.Clamp(_currentTouchPos.x - _deltaPos, -_scrollLenght, 0f), _scrollableObject.transform.localPosition.y, _scrollableObject.transform.localPosition.z);

		if (_currentTouchPos.x - _deltaPos > 0f || _currentTouchPos.x - _deltaPos < _scrollLenght) {
			// When no clamping happened this leaves _deltaPos unchanged. At an edge it moves the
			// grab point, so reversing direction drags the object at once.
			_deltaPos = _currentTouchPos.x - _scrollableObject.transform.localPosition.x;
		}
    }

    private void OnScrollEnd()
    {
        _deltaPos = 0;
        _timeOnTapEnd = Time.time;
        _touchLenght = Mathf.Abs(_currentTouchPos.x - _startTouchPos.x);
        int pos = _currentID;
        // Speed is in world units per second: 3 units in 0.1 s gives 30, which counts as a flick.
        // Moving left (negative dx) then advances to _currentID + 1. A touch with no movement in
        // zero time gives NaN, which fails this test and snaps to the nearest page.
        if ((_touchLenght / (_timeOnTapEnd - _timeOnTapBegin)) > 20) {
            pos = Mathf.Clamp(_currentID - ((_currentTouchPos.x - _startTouchPos.x) < 0 ? -1 : 1), 0, _elemsCount - 1);
        } else {
            // A slow release picks the nearest page: x -13 over _offset -8 is 1.625, which rounds
            // to 2.
            pos = Mathf.RoundToInt(_scrollableObject.localPosition.x / _offset);
        }
        MoveToPos(pos, _smoothScrollTime);
    }


    public void MoveToPos(int newPos, float time, Action callback = null)
    {
        // Out-of-range pages are ignored, so the arrow buttons do nothing at either end.
        if (newPos > _elemsCount - 1 || newPos < 0) {
            return;
        }

        IsScrollActive = false;
        _currentID = newPos;
        OnStartMoving();
        // The caller's callback runs only after IsScrollActive has been restored in OnComplete.
        _tween = _scrollableObject.DOLocalMoveX(newPos * _offset, time).SetEase(_moveModel).OnComplete(() => {
            IsScrollActive = true;
            OnEndScroll();
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void MoveToPos(int newPos)
    {
        if (newPos > _elemsCount - 1 || newPos < 0)
        {
            return;
        }

        IsScrollActive = false;
        _currentID = newPos;
        OnStartMoving();
        // Instant jump with no tween. OnStartMoving still fires.
        _scrollableObject.transform.localPosition = new Vector3(newPos * _offset, _scrollableObject.transform.localPosition.y, _scrollableObject.transform.localPosition.z);
        IsScrollActive = true;
    }

    private void ToLeft()
    {
        MoveToPos(_currentID - 1, 0.5f);
    }

    private void ToRight()
    {
        MoveToPos(_currentID + 1, 0.5f);
    }
    #endregion

    private void OnStartScroll() { }
    private void OnEndScroll() { }
    private void OnUpdate() { }
    private void OnUpdateIsScrollActive() { }

}
