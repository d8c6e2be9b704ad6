// Stand-in for DOTween's 2D Toolkit shortcuts (DG.Tweening): tweening a tk2d sprite's colour.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTk2d
    {
        public static Tweener DOColor(this tk2dBaseSprite target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration, ShortcutExtensions.LerpColor);
        }
    }
}
