/*
 * Scales 0–255 channels to a Color: (255, 128, 0, 255) gives (1, 0.502, 0, 1).
 */
using UnityEngine;

namespace Norvario.SDK
{
    public static class Tools
    {
        /// <summary>
        /// 0-255 转颜色
        /// </summary>
        public static Color GetColor(int r, int g, int b, int a)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
