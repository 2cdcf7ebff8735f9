/*
 * Button that asks InAppController to restore purchases when pressed, but deactivates its own game
 * object on Start.
 */
using Zenject;

namespace Store
{
    public class InAppRestorePurchasesButton : AbstractButton
    {
        [Inject]
        private readonly InAppController _inAppController;

        private void Start()
        {
            gameObject.SetActive(false);
        }

        protected override void ButtonPressed()
        {
            _inAppController.RestorePurchases();
        }
    }
}
