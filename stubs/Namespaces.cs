// Stand-in for the plug-ins whose namespaces the scripts import but use nothing from
// (UniLinq, the game-service plug-in's SA.Common.Pattern, Anti-Cheat Toolkit, DOTween, Unity UI).
namespace UniLinq { }
namespace SA.Common.Pattern { }
namespace CodeStage.AntiCheat.ObscuredTypes { }
namespace DG.Tweening { }
namespace UnityEngine.UI { }
