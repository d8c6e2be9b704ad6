// Stand-in for DOTween's 2D Toolkit shortcuts (DG.Tweening): tweening a tk2d sprite's colour and its alpha.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTk2d
    {
        public static Tweener DOColor(this tk2dBaseSprite target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration, ShortcutExtensions.LerpColor);
        }

        // The colour's alpha alone.
        public static Tweener DOFade(this tk2dBaseSprite target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped);
        }
    }
}
