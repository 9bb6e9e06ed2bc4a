// Stand-in: namespaces that the scripts import and use nothing from (the engine's scene manager
// and networking, UnityScript's and Boo's runtimes, Google Play Games). C# needs a type in each.
namespace UnityEngine.SceneManagement { public static class SceneManagementNamespace { } }
namespace UnityEngine.Networking { public static class NetworkingNamespace { } }
namespace Boo.Lang { public static class BooLangNamespace { } }
namespace UnityScript.Lang { public static class UnityScriptLangNamespace { } }
namespace GooglePlayGames { public static class GooglePlayGamesNamespace { } }
