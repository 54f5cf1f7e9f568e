// Namespaces the game's scripts import from outside code but take nothing from; declared empty.
namespace Assets.SimpleAndroidNotifications { }
namespace UnityEngine.Events { }
namespace UnityEngine.Networking { }
