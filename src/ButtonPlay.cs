/*
 * Makes its object pulse in an endless yoyo scale loop and squeezes it to scaleDown while the
 * bound tk2d UI item is held. StartPulse and StopPulse share the isPulsing flag and the stopping
 * tween, so a StartPulse that arrives during the scale-back waits for that tween to finish.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonPlay : MonoBehaviour
{
    [SerializeField] private bool _playOnAwake;

    [SerializeField] private tk2dUIItem _uiItem;

    [SerializeField] private Vector3 scalePulse = new Vector3(1f, 1f, 1f);
    [SerializeField] private Vector3 scaleDown = new Vector3(1f, 1f, 1f);
    [SerializeField] private float timePulse = 2;

    private Tween stopping;

    private bool isPulsing;

    private void OnEnable()
    {
        if (_playOnAwake)
        {
            StartPulse();
        }

        _uiItem.OnDown += ButtonDown;
        _uiItem.OnUp += ButtonRelease;

    }

    private void OnDisable()
    {
        _uiItem.OnDown -= ButtonDown;
        _uiItem.OnUp -= ButtonRelease;
    }

    public void StartPulse()
    {
        if (isPulsing)
        {
            return;
        }

        // The 0.3 s scale-back from StopPulse is still running, so the restart is chained to its
        // completion rather than started over it; the chained call checks the flag again.
        if (stopping != null && stopping.IsPlaying())
        {
            stopping.OnComplete(() => StartPulse());
        }
        else
        {
            isPulsing = true;
            // Each half-cycle takes timePulse / 2, so with the default 2 a full grow-and-shrink
            // lasts 2 seconds; -1 repeats until the tween is killed.
            transform.DOScale(scalePulse, timePulse / 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }

    public void StopPulse()
    {
        if (!isPulsing)
        {
            return;
        }

        transform.DOKill();

        isPulsing = false;
        stopping = transform.DOScale(1f, 0.3f);
    }

    private void ButtonDown()
    {
        // This also kills the pulse loop but leaves isPulsing set, which lets the release handler
        // resume the pulse.
        transform.DOKill();
        transform.DOScale(scaleDown, 0.1f);
    }

    private void ButtonRelease()
    {
        transform.DOKill();
        if (isPulsing)
        {
            // Cleared when the scale reset ends, so its StartPulse is not ignored by its own guard;
            // a press that kills the reset leaves the flag set for the next release.
            transform.DOScale(1f, 0.1f).OnComplete (() => { isPulsing = false; StartPulse (); });
        }
        else
        {
            transform.DOScale(1f, 0.1f);
        }

    }
}
