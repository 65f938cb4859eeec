// DOTween replacement: the settings, control and shortcut extension methods the game calls.
// Control methods accept a null tween, as DOTween's do.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_Ease = ease == Ease.Unset ? DOTween.defaultEaseType : ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, LoopType.Restart); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.m_Loops = loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            if (t.m_Parent != null) t.m_Parent.m_Duration = Math.Max(t.m_Parent.m_Duration, t.FullDuration);
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { if (t != null) t.m_AutoKill = autoKill; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Insert(s.m_Duration, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Insert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.m_Duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.InsertCallback(s.m_Duration, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.m_Active || t.m_Playing) return t;
            t.m_Playing = true;
            t.m_PendingPlay = false;
            t.onPlay?.Invoke();
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.m_Active) return t;
            t.m_PendingPlay = false;
            if (!t.m_Playing) return t;
            t.m_Playing = false;
            t.onPause?.Invoke();
            return t;
        }
        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.m_Active) return;
            t.m_Backwards = false;
            if (t.m_Elapsed < t.FullDuration) t.Play();
        }
        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.m_Active) return;
            t.m_Backwards = true;
            if (t.m_Elapsed > 0) t.Play();
        }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.m_Active) return;
            t.ResetProgress();
            if (!includeDelay) t.m_DelayLeft = 0;
            t.m_Backwards = false;
            if (t.m_Started) t.Goto(0, false);
            t.m_Playing = false;
            t.Play();
        }
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.m_Active) return;
            t.ResetProgress();
            if (t.m_Started) t.Goto(0, false);
            t.m_Playing = false;
            t.m_PendingPlay = false;
            t.onRewind?.Invoke();
        }
        public static void Complete(this Tween t) { t.Complete(false); }
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.m_Active || t.m_Loops < 0) return;
            t.m_Backwards = false;
            t.Goto(t.FullDuration, true);
            t.m_Playing = false;
            if (!t.m_Complete) { t.m_Complete = true; t.onComplete?.Invoke(); }
            if (t.m_AutoKill) { t.Kill(); DOTween.Remove(t); }
        }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Complete();
            t.Kill();
            DOTween.Remove(t);
        }
    }

    /// <summary>The DO* shortcuts on engine objects; the tween's target is the object.</summary>
    public static class ShortcutExtensions
    {
        private static Tweener Make(object target, float duration, Func<Action<float>> setup) { return new Tweener(target, duration, setup); }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Make(g, duration, () => { float a = g.color.a; return p => { Color c = g.color; c.a = a + (endValue - a) * p; g.color = c; }; });
        }
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return Make(g, duration, () => { Color a = g.color; return p => g.color = a + (endValue - a) * p; });
        }
        public static Tweener DOFillAmount(this Image img, float endValue, float duration)
        {
            return Make(img, duration, () => { float a = img.fillAmount; return p => img.fillAmount = a + (endValue - a) * p; });
        }
        /// <summary>Types the end text over the start text, character by character.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true)
        {
            // richTextEnabled is ignored here, so rich-text tags are typed out character by
            // character. DOTween with it true keeps such tags whole.
            return Make(text, duration, () =>
            {
                string a = text.text ?? string.Empty;
                endValue = endValue ?? string.Empty;
                return p =>
                {
                    int n = Mathf.RoundToInt(p * endValue.Length);
                    text.text = endValue.Substring(0, n) + (a.Length > n ? a.Substring(n) : string.Empty);
                };
            });
        }
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        {
            return Make(m, duration, () => { float a = m.GetFloat(property); return p => m.SetFloat(property, a + (endValue - a) * p); });
        }

        /// <summary>
        /// snapping is ignored by this and the other shortcuts here, so values are never rounded.
        /// DOTween rounds them to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { Vector2 a = t.anchoredPosition; return p => t.anchoredPosition = Vector2.LerpUnclamped(a, endValue, p); });
        }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { float a = t.anchoredPosition.y; return p => t.anchoredPosition = new Vector2(t.anchoredPosition.x, a + (endValue - a) * p); });
        }
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { Vector2 a = t.sizeDelta; return p => t.sizeDelta = Vector2.LerpUnclamped(a, endValue, p); });
        }
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { Vector3 a = t.position; return p => t.position = Vector3.LerpUnclamped(a, endValue, p); });
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { Vector3 a = t.localPosition; return p => t.localPosition = Vector3.LerpUnclamped(a, endValue, p); });
        }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { float a = t.localPosition.x; return p => { Vector3 v = t.localPosition; v.x = a + (endValue - a) * p; t.localPosition = v; }; });
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () => { float a = t.localPosition.y; return p => { Vector3 v = t.localPosition; v.y = a + (endValue - a) * p; t.localPosition = v; }; });
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, duration, () => { Vector3 a = t.localScale; return p => t.localScale = Vector3.LerpUnclamped(a, endValue, p); });
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        /// <summary>Fast: the shortest way to the end angles; FastBeyond360: through every degree between them;
        /// LocalAxisAdd: each step adds its share of the end value to the rotation as it is, so tweens running at once add up;
        /// WorldAxisAdd: the end value is added to the start rotation.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(t, duration, () =>
            {
                Quaternion a = t.rotation;
                Vector3 ea = a.eulerAngles;
                switch (mode)
                {
                    case RotateMode.FastBeyond360: return p => t.rotation = Quaternion.Euler(Vector3.LerpUnclamped(ea, endValue, p));
                    case RotateMode.LocalAxisAdd:
                        float done = 0;
                        return p => { t.rotation = t.rotation * Quaternion.Euler(endValue * (p - done)); done = p; };
                    case RotateMode.WorldAxisAdd: return p => t.rotation = Quaternion.Euler(endValue * p) * a;
                    default:
                        Quaternion b = Quaternion.Euler(endValue);
                        return p => t.rotation = Quaternion.Slerp(a, b, p);
                }
            });
        }

        /// <summary>Moves to the end value in numJumps hops of jumpPower height.</summary>
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Tweener move = Make(t, duration, () =>
            {
                Vector3 a = t.localPosition;
                return p => t.localPosition = Vector3.LerpUnclamped(a, endValue, p) + Vector3.up * Hop(p, numJumps, jumpPower);
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(move).SetTarget(t);
        }
        public static Sequence DOJumpAnchorPos(this RectTransform t, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Tweener move = Make(t, duration, () =>
            {
                Vector2 a = t.anchoredPosition;
                return p => t.anchoredPosition = Vector2.LerpUnclamped(a, endValue, p) + Vector2.up * Hop(p, numJumps, jumpPower);
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(move).SetTarget(t);
        }
        private static float Hop(float p, int numJumps, float power)
        {
            float f = p * Math.Max(1, numJumps);
            f -= Mathf.Floor(f);
            return p >= 1 ? 0 : power * 4 * f * (1 - f);
        }

        /// <summary>Shakes around the start position, fading out, and ends there.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return t.DOShakeAnchorPos(duration, new Vector2(strength, strength), vibrato, randomness, snapping, fadeOut);
        }
        /// <summary>
        /// vibrato and randomness are ignored here. Each update jumps to a fresh random offset
        /// within strength, scaled by 1 - p when fading out. DOTween instead shakes through
        /// vibrato-based points in directions limited by randomness. With PopBase's strength of 10,
        /// at p = 0.5 each axis is off by up to 5, and at p = 1 the position is back at the start.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Make(t, duration, () =>
            {
                Vector2 a = t.anchoredPosition;
                return p =>
                {
                    float k = p >= 1 ? 0 : fadeOut ? 1 - p : 1;
                    t.anchoredPosition = a + new Vector2(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y) * k;
                };
            }).SetEase(Ease.Linear);
        }

        public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
        public static int DOKill(this Material m, bool complete = false) { return DOTween.Kill(m, complete); }
        /// <summary>
        /// withCallbacks is not passed on here, unlike DOTween's DOComplete, which hands it to the
        /// complete call.
        /// </summary>
        public static int DOComplete(this Component c, bool withCallbacks = false) { return DOTween.Complete(c); }
        public static int DOPause(this Component c) { return DOTween.Pause(c); }
        public static int DOPlayForward(this Component c)
        {
            int n = 0;
            foreach (Tween t in DOTween.ByTarget(c)) { t.PlayForward(); n++; }
            return n;
        }
    }
}
