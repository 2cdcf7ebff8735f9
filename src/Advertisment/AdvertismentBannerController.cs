/*
 * Keeps a single banner controller and shows the top banner through AdvertismentController. If ads
 * are ready at Start, the banner shows at once. Otherwise it subscribes to the init event and
 * shows the banner the first time that event fires. OnDestroy drops a pending subscription and
 * clears the static instance.
 */
using UnityEngine;

namespace Advertisment.Additional
{
    /// <summary>
    /// Shows the top banner through AdvertismentController once ads are initialized. One instance
    /// at a time; a second one removes itself.
    /// </summary>
    public class AdvertismentBannerController : MonoBehaviour
    {
        public static AdvertismentBannerController Instance { get; private set; }

        private bool _waitingForInit;

        protected virtual void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(this);
                return;
            }

            Instance = this;
        }

        /// <summary>
        /// Banners are shown at once when ads are ready, otherwise as soon as they initialize.
        /// </summary>
        protected virtual void Start()
        {
            // Duplicates and scenes with no ad controller do nothing here.
            if (Instance != this || AdvertismentController.Instance == null)
            {
                return;
            }

            if (AdvertismentController.IsInitialized)
            {
                ShowBanners();
            }
            else if (!_waitingForInit)
            {
                // The flag keeps the handler from being added twice and tells OnDestroy there is a
                // subscription to remove.
                _waitingForInit = true;
                AdvertismentController.Instance.OnAdvertismentInit += AdvertismentInitHandler;
            }
        }

        protected virtual void OnDestroy()
        {
            // The handler is removed only when it was added and the controller still exists.
            if (_waitingForInit && AdvertismentController.Instance != null)
            {
                AdvertismentController.Instance.OnAdvertismentInit -= AdvertismentInitHandler;
            }

            if (Instance == this)
            {
                Instance = null;
            }
        }

        public virtual void ShowBanners()
        {
            if (AdvertismentController.Instance != null && AdvertismentController.IsInitialized)
            {
                AdvertismentController.Instance.Show(AdType.Banner_top);
            }
        }

        public virtual void HideBanners()
        {
            if (AdvertismentController.Instance != null && AdvertismentController.IsInitialized)
            {
                AdvertismentController.Instance.Hide(AdType.Banner_top);
            }
        }

        private void AdvertismentInitHandler()
        {
            _waitingForInit = false;
            // Unsubscribing here means any later init events leave the banner alone.
            AdvertismentController.Instance.OnAdvertismentInit -= AdvertismentInitHandler;
            ShowBanners();
        }
    }
}
