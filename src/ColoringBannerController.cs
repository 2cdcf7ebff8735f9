/*
 * Banner controller that suppresses banners when the content service reports a paid or fully
 * unlocked version, and hides them when an unlock-all event arrives.
 */
using UnityEngine;
using Advertisment.Additional;
using Zenject;

public class ColoringBannerController : AdvertismentBannerController
{
    #region Dependencies
    [Inject]
    private IContentService _contentService;
    #endregion

    protected override void Start()
    {
        // Returning here skips base.Start, so the base banner setup does not run when ads are off.
        if (_contentService.IsUnlockAll || _contentService.IsPaidVersion)
            return;

        base.Start();
    }

    public override void ShowBanners()
    {
        if (_contentService.IsUnlockAll || _contentService.IsPaidVersion)
            return;

        base.ShowBanners();
    }

    void PurchaseDisableAdsSuccess() {
        HideBanners();
    }

    #region UnityMethods
    void OnEnable()
    {
        // Only the registered singleton instance subscribes, so a duplicate instance does not
        // react to the event. OnDisable applies the same check when it unsubscribes.
        if (AdvertismentBannerController.Instance == this)
            _contentService.OnUnlockAll += PurchaseDisableAdsSuccess;
    }

    void OnDisable()
    {
        if (AdvertismentBannerController.Instance == this)
            _contentService.OnUnlockAll -= PurchaseDisableAdsSuccess;
    }
    #endregion
}
