/*
 * Shows an interstitial ad on tap when ads are not disabled and the internet check passes.
 */
using SmartLocalization;
using UnityEngine;
using Zenject;

public class ShowInterstitialButton : AbstractButton
{
    #region Dependencies
    [Inject]
    private IContentService _contentService;
    #endregion

    protected override void ButtonAction()
    {
        // With FreeContentService both flags are true, so the tap returns here.
        if (_contentService.IsPaidVersion || _contentService.IsUnlockAll)
            return;

        InternetConnection.CheckConnection(InternetExist, null, InternetConnection.LostInternetMessage.none);
    }

    void InternetExist() {
        // Availability is checked first, so Show runs only when the controller reports an
        // interstitial as available.
        if (AdvertismentController.Instance.IsAvailable(Advertisment.AdType.Interstitial))
            AdvertismentController.Instance.Show(Advertisment.AdType.Interstitial);
    }
}
