/*
 * Lists the shadow styles and the effect areas; each enum defaults to its first member.
 */
using UnityEngine;
namespace Coffee.UIExtensions
{
    public enum ShadowStyle
    {
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3
    }

    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character,
    }
}
