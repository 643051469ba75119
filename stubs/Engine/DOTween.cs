// Stand-in for DOTween (DG.Tweening): nothing in the game makes a tween, so there is nothing to clear.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static void Clear(bool destroy = false) { }
    }
}
