/*
 * Turns a drag on a tk2d background item into a single left or right scroll call. A press records
 * the touch start in world space, and each Update while it is held compares the current touch x
 * with that start. Once the move passes a threshold, Update calls the virtual ScrollToRight or
 * ScrollToLeft and stops tracking until the next press. Start resolves the UI camera, and OnEnable
 * and OnDisable attach and detach the press handlers.
 */
using UnityEngine;

public class BaseScrollEventHandler : MonoBehaviour
{
    [SerializeField] private tk2dUIItem _backgroundUIItem;
    [SerializeField] private float _screenThreshold = 0.02f;

    protected Camera _myCamera;
    protected Vector2 _startPos;
    protected Vector2 _currentPos;

    private bool isDown;

    private void OnDown()
    {
        _startPos = _myCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
        _currentPos = _startPos;

        isDown = true;
    }

    private void OnUp()
    {
        isDown = false;
    }

    public virtual void ScrollToRight()
    {
    }

    public virtual void ScrollToLeft()
    {
    }

    protected virtual void Update()
    {
        if (isDown)
        {
            _currentPos = _myCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            // The horizontal world-space distance is multiplied by 100 and divided by the camera's
            // pixel width. For example, a move of 0.5 on a 1000-pixel camera gives 0.05, which
            // passes the default 0.02.
            float screenMoveLength = Mathf.Abs((_currentPos.x - _startPos.x) * 100 / _myCamera.pixelWidth);

            if (screenMoveLength >= _screenThreshold)
            {
                if (_currentPos.x > _startPos.x)
                {
                    ScrollToRight();
                    // Tracking ends here, so one drag produces only one scroll.
                    isDown = false;
                }
                else
                {
                    ScrollToLeft();
                    isDown = false;
                }
            }
        }
    }

    protected virtual void Start()
    {
        if (_backgroundUIItem)
        {
            _myCamera = tk2dUIManager.Instance.GetUICameraForControl(_backgroundUIItem.gameObject);
        }
    }

    protected virtual void OnEnable()
    {
        if (_backgroundUIItem)
        {
            _backgroundUIItem.OnDown += OnDown;
            _backgroundUIItem.OnUp += OnUp;
        }
    }

    protected virtual void OnDisable()
    {
        if (_backgroundUIItem)
        {
            _backgroundUIItem.OnDown -= OnDown;
            _backgroundUIItem.OnUp -= OnUp;
        }
    }
}
