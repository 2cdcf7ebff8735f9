/*
 * Places a localized prefab, chosen by _key, as a child object. It creates one for the current
 * language on enable and replaces it whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using TMPro;

public class LocalizationObject : MonoBehaviour {
    [SerializeField]
    protected string _key;

    GameObject currentObject;

    void OnEnable() {
        LocalizationController.OnLocalizationChange += SetObject;
        SetObject(LocalizationController.CurrentLanguageCode);
    }

    void OnDisable() {
        LocalizationController.OnLocalizationChange -= SetObject;
    }

    protected virtual void SetObject(string languageCode) {
        if (currentObject != null) {
            // Unity's Destroy takes effect at the end of the frame, so the old and new children
            // exist together briefly.
            Destroy(currentObject);
        }
        currentObject = transform.InstantiateAsChild(LanguageManager.Instance.GetPrefab(_key)).gameObject;
    }
}
