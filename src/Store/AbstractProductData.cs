/*
 * Holds one in-app product's identity and its last known price in SerializedPrefsString entries
 * keyed per product. Each entry is seeded with the constructor defaults. Keys combine PrefsName,
 * the Base64 of the store id, with the suffix formats below. SetPrice stores either the store's
 * localized string or a raw price and currency. FormattedPrice prefers the localized string, and
 * Price extracts a number from whatever FormattedPrice returns.
 */
using System;
using System.Linq;
using Zenject;

namespace Store
{
    /// <summary>
    /// Данные для In-App продуктов
    /// </summary>
    public abstract class AbstractProductData
    {
        #region PlayerPrefs
        /// <summary>
        /// Each format takes PrefsName; for example, a PrefsName of X gives the key X_PRICE.
        /// </summary>
        private const string PricePrefsFormat = "{0}_PRICE";
        private const string CurrencyPrefsFormat = "{0}_CURRENCY";
        private const string FormattedPricePrefsFormat = "{0}_FORMATTED_PRICE";
        private const string CurrencyCodePrefsFormat = "{0}_CURRENCY_CODE";

        #endregion

        /// <summary>
        /// Enum для InApp
        /// </summary>
        public InAppProduct InApp;

        /// <summary>
        /// Id in Google Play
        /// </summary>
        public string InAppId;

        /// <summary>
        /// Set by each subclass constructor, not by the base constructor.
        /// </summary>
        public InAppProductType ProductType;

        public string PrefsName;

        public bool IsActive;

        public string DefaultPrice;
        public string DefaultCurrency;

        private SerializedPrefsString _androidFormattedPrice;
        private SerializedPrefsString _price;
        private SerializedPrefsString _currency;
        private SerializedPrefsString _currencyCode;

        /// <summary>
        /// Забираем и локализованного в Google play цену
        /// </summary>
        public string FormattedPrice
        {
            get
            {
                // The formatted entry is seeded with "DefaultPrice DefaultCurrency", so this
                // fallback applies only when that entry holds null or an empty string.
                if (string.IsNullOrEmpty(_androidFormattedPrice.Value))
                {
                    return string.Format("{0} {1}", _price.Value, _currency.Value);
                }
                return _androidFormattedPrice.Value;
            }
        }

        /// <summary>
        /// Цена без локализации в float формате
        /// </summary>
        public float Price
        {
            get
            {
                // Keeps only digits, '.' and ','. For example, "$1.99" becomes "1.99" and parses
                // to 1.99. float.TryParse uses the current culture, so where ',' separates
                // thousands, "1,99" parses as 199. Text with no digits, or text that will not
                // parse, yields 0.
                var allowedChars = FormattedPrice
                    .Where(p => char.IsDigit(p) || p == '.' || p == ',').ToArray();
                var strPrice = new string(allowedChars);
                if (string.IsNullOrEmpty(strPrice))
                {
                    return 0;
                }
                float result = 0;
                if (float.TryParse(strPrice, out result))
                {
                    return result;
                }
                return 0;
            }
        }

        public string CurrencyCode
        {
            get
            {
                return _currencyCode.Value;
            }
            set
            {
                _currencyCode.Value = value;
            }
        }

        public Action OnPurchaseAction;

        public AbstractProductData(InAppProduct inApp, string inAppId, bool isActive, string defaultPrice, string defaultCurrency, Action onPurchaseAction)
        {
            this.InApp = inApp;
            this.InAppId = inAppId;
            this.IsActive = isActive;
            // The UTF-8 bytes of the store id in Base64, so the same id always maps to the same
            // keys.
            this.PrefsName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(inAppId));
            this.DefaultPrice = defaultPrice;
            this.DefaultCurrency = defaultCurrency;
            OnPurchaseAction = onPurchaseAction;

            this._androidFormattedPrice = new SerializedPrefsString(
                string.Format(FormattedPricePrefsFormat, PrefsName), 
                string.Format("{0} {1}", DefaultPrice, DefaultCurrency)
            );
            this._price = new SerializedPrefsString(
                string.Format(PricePrefsFormat, PrefsName),
                DefaultPrice
            );
            this._currency = new SerializedPrefsString(
                string.Format(CurrencyPrefsFormat, PrefsName),
                DefaultCurrency
            );
            // The currency code starts empty and changes only when something assigns CurrencyCode.
            this._currencyCode = new SerializedPrefsString(
                string.Format(CurrencyCodePrefsFormat, PrefsName),
                string.Empty
            );
        }

        /// <summary>
        /// Проставляем цену, забираем из GooglePlay
        /// </summary>
        public void SetPrice(string price, string currency)
        {
            // Updates only the raw price and currency. FormattedPrice still prefers the localized
            // entry whenever it is non-empty.
            _price.Value = price;
            _currency.Value = currency;
        }

        /// <summary>
        /// Проставляем цену, с локализацией из Google Play 
        /// </summary>
        public void SetPrice(string formattedPrice)
        {
            _androidFormattedPrice.Value = formattedPrice;
        }
    }
}
