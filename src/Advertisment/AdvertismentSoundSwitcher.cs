using System;
using System.Collections.Generic;

namespace Advertisment.Additional
{
    /// <summary>
    /// Switches the game's sound groups off while a fullscreen ad is open and back on when it
    /// closes or finishes. Only groups that were on are switched back.
    /// </summary>
    public class AdvertismentSoundSwitcher
    {
        private readonly List<SoundGroup> _mutedGroups = new List<SoundGroup>();
        private bool _isMuted;

        /// <summary>
        /// Made by AdvertismentController in its OnAwake, when its Instance is already set.
        /// </summary>
        public AdvertismentSoundSwitcher()
        {
            var controller = AdvertismentController.Instance;
            if (controller == null)
            {
                return;
            }

            controller.OnShowed += ShowedHandler;
            controller.OnClosed += EndHandler;
            controller.OnFinished += EndHandler;
        }

        private static bool IsFullscreen(AdType adType)
        {
            return adType == AdType.Interstitial || adType == AdType.Rewarded;
        }

        private void ShowedHandler(AdType adType)
        {
            if (!IsFullscreen(adType) || _isMuted)
            {
                return;
            }

            _isMuted = true;
            foreach (SoundGroup group in Enum.GetValues(typeof(SoundGroup)))
            {
                if (SoundManager.GetSoundGroupState(group))
                {
                    SoundManager.SwitchSoundGroupState(group);
                    _mutedGroups.Add(group);
                }
            }
        }

        private void EndHandler(AdType adType)
        {
            if (!IsFullscreen(adType) || !_isMuted)
            {
                return;
            }

            _isMuted = false;
            foreach (var group in _mutedGroups)
            {
                if (!SoundManager.GetSoundGroupState(group))
                {
                    SoundManager.SwitchSoundGroupState(group);
                }
            }

            _mutedGroups.Clear();
        }
    }
}
