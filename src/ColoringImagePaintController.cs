/*
 * Tracks the colour state of one paintable image made of tk2d sprites: the sprites to colour and
 * other sprites tinted along with them. Sprites start grey, turn white while offered for painting
 * and take the chosen colour on ApplyColor. CompletePaint then commits that colour as the one that
 * ResetToPreviousState and DeclinePaint restore.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable RefactoringEssentials.ConvertIfToOrExpression

public class ColoringImagePaintController : MonoBehaviour
{
    [SerializeField]
    private List<tk2dSprite> _spritesForColoring;
    [SerializeField]
    private List<tk2dSprite> _otherSprites;
    /// <summary>
    /// This is the colour that resets restore. It stays grey until a painted image is completed.
    /// </summary>
    private Color _defaultColor = Color.grey;
    private Color _startPaintingColor = Color.white;
    private Color _currentColor = Color.black;
    private bool _isPaintedDefault = false;
    private bool _isCompleteDefault = false;
    private bool _isComplete = false;
    private bool _isDeclinedBuy = false;
    private bool _isPainted = false;

    public List<tk2dSprite> SpritesForColoring
    {
        get
        {
            return _spritesForColoring;
        }
    }

    public bool IsCompleteColoring
    {
        get
        {
            return _isComplete;
        }
    }

    public bool IsDeclinedBuy
    {
        get
        {
            return _isDeclinedBuy;
        }
    }

    public bool IsPainted
    {
        get
        {
            return _isPainted;
        }
    }

    private void SetDefaultState()
    {
        _spritesForColoring.ForEach(obj => obj.color = _defaultColor);
        _otherSprites.ForEach(obj => obj.color = _defaultColor);
    }

    public void PrepeareForPainting()
    {
        // A painted image keeps its colour, so the white preview and the revert to grey below
        // apply only to unpainted images.
        if (_isPainted)
        {
            return;
        }

        _spritesForColoring.ForEach(obj => obj.color = _startPaintingColor);
        _otherSprites.ForEach(obj => obj.color = _startPaintingColor);
    }

    public void ReturnToPreviousState()
    {
        if (_isPainted)
        {
            return;
        }

        _spritesForColoring.ForEach(obj => obj.color = _defaultColor);
        _otherSprites.ForEach(obj => obj.color = _defaultColor);
    }

    public virtual void ResetToPreviousState()
    {
        // Returns to the last committed state. For example, ApplyColor(red) followed by
        // CompletePaint gives red sprites for colouring and white other sprites here, while with
        // nothing committed all sprites are grey.
        _isPainted = _isPaintedDefault;
        _isComplete = _isCompleteDefault;
        _spritesForColoring.ForEach(obj => obj.color = _defaultColor);

        if (_isComplete)
        {
            _otherSprites.ForEach(obj => obj.color = _startPaintingColor);
        }
        else
        {
            _otherSprites.ForEach(obj => obj.color = _defaultColor);
        }
    }

    public virtual void ApplyColor(Color newColor)
    {
        _currentColor = newColor;
        // Only the sprites for colouring take the new colour; the other sprites keep their tint.
        _spritesForColoring.ForEach(obj => obj.color = newColor);
        _isPainted = true;
    }

    /// <summary>
    /// Commits the current state, so later resets return to the painted colour instead of grey; an
    /// unpainted stage keeps its default colour.
    /// </summary>
    public virtual void CompletePaint()
    {
        _isComplete = true;
        _isPaintedDefault = _isPainted;
        _isCompleteDefault = _isComplete;
        if (_isPainted) _defaultColor = _currentColor;
    }

    public virtual void WatchAdsFailed()
    {
        // The image counts as complete without being painted. A later reset therefore shows the
        // other sprites white while the sprites for colouring stay at the default colour.
        _isComplete = true;
        _isCompleteDefault = true;
    }

    public virtual void DeclineBuy()
    {
        _isDeclinedBuy = true;
    }

    public virtual void DeclinePaint()
    {
        ResetToPreviousState();
    }

    private void Start()
    {
        SetDefaultState();
    }
}
