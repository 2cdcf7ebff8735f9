/*
 * Localized label that picks a random key from _keys each time the label is set, then lets the
 * base class fill in the text.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationLabelLoadScreen : LocalizationLabel
{
	[SerializeField] private List<string> _keys = new List<string>();

	protected override void SetLabel(string languageCode)
	{
		_key = _keys.GetRandomItem();

		base.SetLabel(languageCode);
	}
}
