/*
 * Fills the localized labels with the store-connection text and inserts the store name into its
 * {0} placeholder.
 */
using ArabicSupport;
using SmartLocalization;
using TMPro;
using UnityEngine;
using Zenject;

namespace Store
{
    public class InAppConnectionToStoreLabel : LocalizationLabel
    {
        private string StoreName
        {
            get
            {
                return "Google Play";
            }
        }

        protected override void SetLabel(string languageCode)
        {
            var text = LanguageManager.Instance.GetTextValue("Store.ConnectionToStore");
            // For Arabic, the text is shaped with ArabicFixer and reversed. The reversed
            // placeholder ",0{}" is turned back into "{0}," so string.Format can insert the
            // reversed store name. The labels are flagged right-to-left.
            if (languageCode == "ar")
            {
                _labels.ForEach(a => a.isRightToLeftText = true);
                var arabicText = StringExtensions.ArabicReverseText(ArabicFixer.Fix(text, false, false));
                _labels.ForEach(a => a.text = string.Format(
                    arabicText.Replace(",0{}", "{0},"),
                    StringExtensions.ArabicReverseText(StoreName)));
            }
            else
            {
                _labels.ForEach(a => a.isRightToLeftText = false);
                _labels.ForEach(a => a.text = string.Format(text, StoreName));
            }
        }
    }
}
