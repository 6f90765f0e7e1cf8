// Namespaces that first-commit files import but that hold no type (empty declarations make the usings compile).
namespace Client.Properties { }
namespace Client.ClientControls { }
namespace Client.Scenes.LobbyScene { }
namespace Client.Scenes.PopUps { }
namespace Client.Scenes.Views.Halls { }
namespace Client.Views.Game { }
namespace Client.DataModels { }
namespace Client.Extentions { }
namespace Client.Extends { }
namespace Client.Networks { }
namespace Client.Utils { }
namespace Client.LobbyObjects { }
namespace Client.Diagnostics { }
namespace Client.Models.SoundAnimatons { }
namespace Client.Envir.GuildEnvir { }
namespace SUIFW { }
namespace ServerPackets { }
