// Stand-in for libraries and framework parts whose namespaces the game imports without using any of their types.
namespace DRATEREX.Abtest { internal static class NamespaceMarker { } }
namespace DRATEREX.Base.Module.iOSAppTrackAuthorization { internal static class NamespaceMarker { } }
namespace DRATEREX.Base.RemoteConfig { internal static class NamespaceMarker { } }
namespace DRATEREX.Base.SaveLoadService { internal static class NamespaceMarker { } }
namespace DRATEREX.Base.Services.SceneLoader { internal static class NamespaceMarker { } }
namespace DRATEREX.Town.Core.Velg { internal static class NamespaceMarker { } }
namespace DRATEREX.Town.Player { internal static class NamespaceMarker { } }
namespace DRATEREX.Town.Store.CommonController.Singletons { internal static class NamespaceMarker { } }
namespace DRATEREX.Town.Street.Dialog { internal static class NamespaceMarker { } }
namespace DRATEREX.Town.Street.Settings { internal static class NamespaceMarker { } }
namespace PopupModels.Popups.Locked.Common.Data { internal static class NamespaceMarker { } }
namespace SRF { internal static class NamespaceMarker { } }
namespace SovereignSource { internal static class NamespaceMarker { } }
namespace TUI.Remake { internal static class NamespaceMarker { } }
namespace TinyCell.DebugSystem.Console { internal static class NamespaceMarker { } }
namespace TownProject.Battle { internal static class NamespaceMarker { } }
