// Stand-in: namespaces that the game's scripts import but take nothing from
// (HOTween, the generated AssemblyCSharp namespace, Unity UI, SQLite4Unity3d, which is sqlite-net here).
namespace Holoville.HOTween { }
namespace AssemblyCSharp { }
namespace UnityEngine.UI { }
namespace SQLite4Unity3d { }
