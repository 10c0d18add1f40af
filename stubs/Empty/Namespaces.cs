// Stand-in for namespaces src imports but uses nothing from (DOTween, uGUI, and three absent own namespaces): a namespace exists only with a type in it.
namespace DG.Tweening { internal static class Placeholder { } }
namespace UnityEngine.UI { internal static class Placeholder { } }
namespace AssemblyCSharp { internal static class Placeholder { } }
namespace Common_Const { internal static class Placeholder { } }
namespace BoardEnumDefine { internal static class Placeholder { } }
