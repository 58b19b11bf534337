// Stand-in for DOTween (DG.Tweening): only the member the game calls. There is no renderer here, so the
// camera shake is the plainest form, none: the call returns a tween that does nothing and the camera stays put.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener { }

    public static class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) => new Tweener();
    }
}
