/*
 * Lists the image effect modes and the ways an effect color combines with the base color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum EffectMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel
    }

    public enum ColorMode
    {
        Multiply,
        Fill,
        Add,
        Subtract
    }
}
