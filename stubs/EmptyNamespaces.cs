// Stand-in for namespaces that src imports but uses nothing from (Homm3, Ciplogic, PushNotifications.Notifications).
namespace Homm3 { internal class __Placeholder { } }
namespace Ciplogic { internal class __Placeholder { } }
namespace PushNotifications.Notifications { internal class __Placeholder { } }
