/*
 * Scene component that sits between the UI and the injected IInAppManager. It starts the store
 * connection and shows a connection screen while the manager reports a connection in progress. It
 * gates purchase and restore calls on an internet check. It also re-raises the manager's
 * product-list, success and cancel events for buttons, and builds localized dialog descriptions
 * for purchase and restore outcomes.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using Zenject;

namespace Store
{
    public class InAppController : MonoBehaviour
    {
        /// <summary>
        /// Both fields are filled by Zenject. The same IInAppManager instance receives every call
        /// made here.
        /// </summary>
        [Inject]
        protected readonly IInAppManager _inAppManager;
        [Inject]
        private readonly InAppDictionary _inAppDic;

        /// <summary>
        /// Shown while the manager reports true through OnConnectionStateChange, and hidden when it
        /// reports false.
        /// </summary>
        [SerializeField]
        private GameObject _connectionToStoreScreen;

        public event System.Action OnProductListReceived;
        public event System.Action<InAppProduct> OnPurchaseSuccesses;
        public event System.Action OnPurchaseCancel;

        /// <summary>
        /// Unity calls OnEnable before Start, so the handlers below are already attached by the
        /// time Connection can raise events.
        /// </summary>
        void Start()
        {
            // Connects to the store once, when the store controller starts.
            _inAppManager.Connection();
        }

        void OnEnable()
        {
            // Handlers are attached only while enabled. Events raised while disabled, including
            // connection-state changes, reach neither the screen nor this class's listeners.
            _inAppManager.OnConnectionStateChange += ConnectionToStoreStateChangeHandler;
            _inAppManager.OnProductListReceived += ProductListReceivedHandler;
            _inAppManager.OnPurchaseSuccesses += PurchaseSuccessesHandler;
            _inAppManager.OnPurchaseCancel += PurchaseCancelHandler;
        }

        void OnDisable()
        {
            _inAppManager.OnConnectionStateChange -= ConnectionToStoreStateChangeHandler;
            _inAppManager.OnProductListReceived -= ProductListReceivedHandler;
            _inAppManager.OnPurchaseSuccesses -= PurchaseSuccessesHandler;
            _inAppManager.OnPurchaseCancel -= PurchaseCancelHandler;
        }

        private void ConnectionToStoreStateChangeHandler(bool state)
        {
            _connectionToStoreScreen.SetActive(state);
        }

        public void PurchaseProduct(InAppProduct productType, System.Action failedInternet = null)
        {
            // The purchase runs only after the connection check succeeds. Without a failedInternet
            // callback, the check shows its message box. With a callback, no message is shown and
            // the callback handles the failure.
            InternetConnection.CheckConnection(
                () => { _inAppManager.PurchaseProduct(productType); },
                failedInternet, 
                failedInternet == null ? 
                    InternetConnection.LostInternetMessage.messageBox : 
                    InternetConnection.LostInternetMessage.none);
        }

        public void RestorePurchases(System.Action failedInternet = null)
        {
            // Same gating as PurchaseProduct, except that with no callback a popup is shown
            // instead of a message box.
            InternetConnection.CheckConnection(
                () => { _inAppManager.RestorePurchases(); },
                failedInternet, 
                failedInternet == null ? 
                    InternetConnection.LostInternetMessage.popup : 
                    InternetConnection.LostInternetMessage.none
            );
        }

        /// <summary>
        /// The three relay handlers re-raise manager events unchanged, so buttons depend on this
        /// controller rather than on the manager.
        /// </summary>
        private void ProductListReceivedHandler()
        {
            if (OnProductListReceived != null)
                OnProductListReceived();
        }

        private void PurchaseSuccessesHandler(InAppProduct productType)
        {
            if (OnPurchaseSuccesses != null)
                OnPurchaseSuccesses(productType);
        }

        private void PurchaseCancelHandler()
        {
            if (OnPurchaseCancel != null)
                OnPurchaseCancel();
        }

        public static void DebugMessage(string text)
        {
        }

        #region MessageBoxText
        /// <summary>
        /// Each dialog property builds a new object on every read. It looks up the title, message
        /// and single OK-button text at that moment, so the current language is used.
        /// </summary>
        public MobileSystemDialog SuccesBuy
        {
            get
            {
                return new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.PurchaseSuccesses"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(
                            LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"))
                    }
                );
            }
        }

        public MobileSystemDialog SuccesRestore
        {
            get
            {
                return new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.RestoreSuccesses"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(
                            LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"))
                    }
                );
            }
        }

        public MobileSystemDialog NothingToRestore
        {
            get
            {
                return new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.NothingToRestore"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(
                            LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"))
                    }
                );
            }
        }

        public MobileSystemDialog AlreadyRestored
        {
            get
            {
                return new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Store.Dialog.Title"),
                    LanguageManager.Instance.GetTextValue("Store.Dialog.AlreadyRestored"),
                    new List<MobileSystemDialogButton>()
                    {
                        new MobileSystemDialogButton(
                            LanguageManager.Instance.GetTextValue("Store.Dialog.Ok"))
                    }
                );
            }
        }
        #endregion
    }
}
