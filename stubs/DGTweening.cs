// Stand-in for the DOTween plug-in: not the real library; only its namespace DG.Tweening, which
// Gamedata.cs imports and uses nothing from.
namespace DG.Tweening { static class Namespace { } }
