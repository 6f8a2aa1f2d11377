/*
 * UI helpers. IsFocused compares a control's GameObject with the FocusManager's current selection.
 * Scroll moves a ScrollRect's vertical scrollbar by a step scaled to the content height.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Extensions
{
    public static class ControlsExtensions
    {
        private const float ScrollingSpeed = 0.06f;

        public static bool IsFocused(this Selectable control)
        {
            return SceneSingleton<FocusManager>.Instance.SelectedObject == control.gameObject;
        }

        public static void Scroll(this ScrollRect control, float speed)
        {
            var delta = speed / control.content.rect.height;
            // Steps smaller than ScrollingSpeed are raised to it, keeping their sign. For example,
            // speed 30 over a content height of 1000 gives 0.03, which is raised to 0.06. A speed
            // of 0 gives Sign 0, so the scrollbar does not move.
            if (System.Math.Abs(delta) < ScrollingSpeed)
            {
                delta = ScrollingSpeed * System.Math.Sign(delta);
            }

            control.verticalScrollbar.value += delta;
        }
    }
}
