/*
 * Shared duration and easing constants for DOTween-driven UI tweens, with durations in seconds.
 */
using DG.Tweening;

namespace Scripts
{
    public static class DefaultTweening
    {
        public const float UI_TWEEN_DURATION = 0.3f;
        public const Ease UI_TWEEN_EASE = Ease.OutCubic;
    }
}
