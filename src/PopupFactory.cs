/*
 * Loads popup definitions from the PopupsConfig resource at construction, looks them up by id, and
 * instantiates popup prefabs through the injection container so the created screen gets its
 * injected fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

public class PopupFactory
{
	[Inject] protected readonly DiContainer _diContainer;
	[Inject] protected readonly PopupManager _popupManager;

	protected List<PopupData> _data = new List<PopupData>();

	public PopupFactory()
	{
		_data = FileManager.LoadConfigFromResources<List<PopupData>>("PopupsConfig", true);
	}

	public PopupData GetPopupData(PopupId popupId)
	{
		// Returns the first entry with the id, or null with a warning when none matches.
		var popup = _data.FirstOrDefault(a => a.PopupId == popupId);
		if (popup == null)
		{
			Debug.LogWarningFormat("Popup with id: {0} not found in dictionary", popupId);
		}
		return popup;
	}

	public virtual AbstractPopupScreen Create(PopupData popupData, params object[] args)
	{
		// The prefab is parented under the popup manager's transform, and the extra args are
		// passed to the container for injection.
		var popup = _diContainer.InstantiatePrefabResourceForComponent<AbstractPopupScreen>(popupData.ResourcesPath, _popupManager.transform, args);

		if (popup == null)
		{
			Debug.LogWarningFormat("Popup with id: {0} AbstractPopupScreen component not found",
				popupData.PopupId, popupData.ResourcesPath);
		}

		return popup;
	}
}
