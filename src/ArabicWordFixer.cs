/*
 * Once, in Start, replaces the assigned TextMeshPro text with ArabicFixer.Fix output; later text
 * changes are not reprocessed.
 */
using ArabicSupport;
using TMPro;
using UnityEngine;

public class ArabicWordFixer : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro _textField;

    private void Start()
    {
        _textField.text = ArabicFixer.Fix(_textField.text, false, false);
    }
}
