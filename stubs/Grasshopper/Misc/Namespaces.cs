// Stands in for add-on namespaces the project imports without taking a name from them: each holds one empty type so its using directive resolves.
namespace Grasshopper.Kernel.Special { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Undo { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Undo.Actions { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Expressions { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Geometry { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Parameters.Hints { public static class NamespaceMarker { } }
namespace Grasshopper.Kernel.Types.Transforms { public static class NamespaceMarker { } }
namespace Grasshopper.GUI.Base { public static class NamespaceMarker { } }
namespace Grasshopper.GUI.Gradient { public static class NamespaceMarker { } }
namespace Grasshopper.Rhinoceros.Model { public static class NamespaceMarker { } }
namespace Grasshopper.Documentation { public static class NamespaceMarker { } }
