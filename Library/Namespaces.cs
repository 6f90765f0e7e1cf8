// Library namespaces that the client names in using-directives only (a namespace exists in an assembly through a type).
namespace Library.Plugins { internal static class Marker { } }
namespace Library.Plugins.ULinqPlugins { internal static class Marker { } }
namespace Library.LanguageManager { internal static class Marker { } }
namespace Library.Messages { internal static class Marker { } }
namespace Library.Maps { internal static class Marker { } }
namespace Library.Debug { internal static class Marker { } }
