/*
 * Hides its GameObject once the content service reports everything unlocked, checking on enable
 * and again on each later unlock.
 */
using UnityEngine;
using Zenject;

public class FreeVersionElement : MonoBehaviour
{
    [Inject]
    private IContentService _contentService;

    private void CheckFullVersion()
    {
        if (_contentService.IsUnlockAll)
            gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        _contentService.OnUnlockAll += CheckFullVersion;
        // Checks at once as well, since an unlock raised while this object was disabled was
        // missed.
        CheckFullVersion();
    }

    private void OnDisable()
    {
        _contentService.OnUnlockAll -= CheckFullVersion;
    }
}
