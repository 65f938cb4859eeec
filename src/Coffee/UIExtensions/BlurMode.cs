/*
 * Lists the blur modes, from None up to the most detailed blur.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
    public enum BlurMode { None, FastBlur, MediumBlur, DetailBlur }
}
