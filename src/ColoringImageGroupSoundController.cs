    /*
     * Plays the configured sound each time the linked image group raises OnStartPainting. It
     * subscribes only while this component is enabled, so a disabled component leaves no handler
     * behind on the group.
     */
    using UnityEngine;

    public class ColoringImageGroupSoundController : MonoBehaviour
    {
        [SerializeField] private ColoringImageGroupController _imageGroupController;
        
        [SerializeField] private string _activationSound = string.Empty;
        
        private void OnEnable()
        {
            _imageGroupController.OnStartPainting += PlayActivationSound;
        }

        private void OnDisable()
        {
            _imageGroupController.OnStartPainting -= PlayActivationSound;
        }

        private void PlayActivationSound()
        {
            SoundManager.PlaySound(_activationSound);
        }


    }
