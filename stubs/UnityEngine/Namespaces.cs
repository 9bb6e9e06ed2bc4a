// Stand-in: namespaces that the scripts import and use nothing from (the engine's scene manager
// and networking, Google Play Games). C# needs a type in each.
namespace UnityEngine.SceneManagement { public static class SceneManagementNamespace { } }
namespace UnityEngine.Networking { public static class NetworkingNamespace { } }
namespace GooglePlayGames { public static class GooglePlayGamesNamespace { } }
