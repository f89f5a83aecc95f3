// Stand-in for the third-party control suite: namespaces the program's files import without using any of
// their types (tab controls, tabbed MDI, tabs, charts, application styling, list view helpers). Each holds an
// internal marker so that the namespace exists for the compiler.
namespace Infragistics.Win.UltraWinTabControl { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabbedMdi { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabs { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinChart { internal static class NamespaceMarker { } }
namespace Infragistics.Win.AppStyling.Runtime { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinListView.ListViewHelperControls { internal static class NamespaceMarker { } }
namespace Infragistics.Shared.Serialization { internal static class NamespaceMarker { } }
