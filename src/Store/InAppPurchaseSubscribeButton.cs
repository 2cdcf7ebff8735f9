/*
 * Subscription button that, after the normal price refresh, also shows an approximate price per
 * day.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using Zenject;

namespace Store
{
    public class InAppPurchaseSubscribeButton : InAppPurchaseProductButton
    {
        /// <summary>
        /// Количество месяцев подписки
        /// </summary>
        [SerializeField]
        private int _monthCount;

        /// <summary>
        /// Цена в день: $0.12
        /// </summary>
        [SerializeField]
        private tk2dTextMesh _pricePerDayLabel;

        protected override void PriceRefresh()
        {
            base.PriceRefresh();
            // Per day is price / months / 30. For example, 3.60 over 1 month gives 0.12, shown as
            // "0.12". A _monthCount of 0 gives infinity, or NaN when the price is also 0.
            var price = _productData.Price;
            _pricePerDayLabel.text = string.Format(
                LanguageManager.Instance.GetTextValue("Store.Subscribe.Desc"),
                LanguageManager.Instance.GetTextValue("Store.Subscribe.Desc.Currency"),
                ((price / _monthCount) / 30).ToString("#0.00")
            );
        }
    }
}
