/*
 * Reports whether to ask the user about notifications: true at most once per stored flag, and only
 * while the push controller is unavailable.
 */
using Zenject;

namespace PushNotifications
{
	public class PushRequestChecker : IPushRequestChecker
	{
		private const string IsPopupShowPrefsName = "PUSH_REQUEST_SHOWED";

		[Inject] private readonly PushController _pushController;

		private SerializedPrefsBool _isShowed;

		/// <summary>
		/// Created lazily on first access.
		/// </summary>
		protected SerializedPrefsBool IsShowed { get { return _isShowed ?? (_isShowed = new SerializedPrefsBool(IsPopupShowPrefsName, false)); } }

		public virtual bool CheckPushRequest()
		{
			if (!_pushController.IsAvailable && !IsShowed.Value)
			{
				IsShowed.Value = true;
				return true;
			}
			return false;
		}
	}
}
