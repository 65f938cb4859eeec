/*
 * Extension methods that fade UI graphics with DOTween or set their alpha at once, and that set a
 * Text from the language table. Every alpha or color change first kills the running tweens on that
 * graphic, so the newest call decides the result. The fades return their tween, so callers can
 * chain or wait on them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// UI显示拓展
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// 默认渐变时间
        /// </summary>
        public const float FadeTime = 0.5f;

        /// <summary>
        /// 渐显
        /// </summary>
        public static Tween Show(this Graphic graphic)
        {
            return graphic.Show(FadeTime);
        }

        public static Tween Show(this Graphic graphic, float time)
        {
            // Stops any running fade, so a Hide started just before cannot keep pulling the alpha
            // down.
            graphic.DOKill();
            // Fades the alpha to 1 over time seconds; the color channels are not changed.
            return graphic.DOFade(1, time);
        }

        /// <summary>
        /// 渐显 并设置是否可点击
        /// </summary>
        public static Tween Show(this Graphic graphic, bool raycastTarget)
        {
            // The click setting takes effect at once, before the fade ends.
            graphic.raycastTarget = raycastTarget;
            return graphic.Show(FadeTime);
        }

        /// <summary>
        /// 渐隐
        /// </summary>
        public static Tween Hide(this Graphic graphic)
        {
            return graphic.Hide(FadeTime);
        }

        public static Tween Hide(this Graphic graphic, float time)
        {
            graphic.DOKill();
            return graphic.DOFade(0, time);
        }

        /// <summary>
        /// 立即显示
        /// </summary>
        public static void Visiable(this Graphic graphic)
        {
            SetAlpha(graphic, 1);
        }

        public static void Visiable(this Graphic graphic, bool raycastTarget)
        {
            SetAlpha(graphic, 1);
            graphic.raycastTarget = raycastTarget;
        }

        /// <summary>
        /// 立即隐藏
        /// </summary>
        public static void InVisiable(this Graphic graphic)
        {
            SetAlpha(graphic, 0);
        }

        /// <summary>
        /// 立即半透明
        /// </summary>
        public static void Shadow(this Graphic graphic, float alpha)
        {
            SetAlpha(graphic, alpha);
        }

        /// <summary>
        /// 渐变到半透明
        /// </summary>
        public static Tween ShowTranslucent(this Graphic graphic, float alpha)
        {
            graphic.DOKill();
            // For example, an alpha of 0.5 fades to half opacity over 0.5 seconds.
            return graphic.DOFade(alpha, FadeTime);
        }

        /// <summary>
        /// 立即改变颜色
        /// </summary>
        public static void ShowColour(this Graphic graphic, Color color)
        {
            // The kill comes first so a running fade cannot overwrite the new color on a later
            // frame.
            graphic.DOKill();
            graphic.color = color;
        }

        /// <summary>
        /// 设置多语言文本
        /// </summary>
        public static void SetText(this Text text, string id)
        {
            // The id is looked up in LanguageManager, and the result replaces the whole text.
            text.text = LanguageManager.Instance.GetText(id);
        }

        public static void SetText(this Text text, TextID id)
        {
            // The enum is passed as the text of its integer value, so a TextID worth 12 looks up
            // "12".
            text.SetText(((int)id).ToString());
        }

        private static void SetAlpha(Graphic graphic, float alpha)
        {
            graphic.DOKill();
            // Only the alpha changes; the color channels are kept.
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
