/*
 * Extension helpers for uGUI components: setting color and alpha, activating a graphic's
 * GameObject, finding a typed component by child path, testing for an empty string, and reading,
 * writing or swapping the anchored positions of UI elements that use a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拓展类
/// </summary>
public static class ExtendClass
{
    /// <summary>
    /// 拓展 设置颜色
    /// </summary>
    public static void SetColor(this Text Text, int r, int g, int b, int a)
    {
        Text.color = Norvario.SDK.Tools.GetColor(r, g, b, a);
    }

    /// <summary>
    /// 设置动态显示
    /// </summary>
    public static void SetActive(this Graphic componet, bool active)
    {
        if (componet.gameObject == null) Debug.Log(string.Empty);
        componet.gameObject.SetActive(active);
    }

    /// <summary>
    /// 拓展 设置透明
    /// </summary>
    public static void SetAlpha(this Image obj, int value)
    {
        Color color = obj.color;
        // Maps a 0–255 alpha to Unity's 0–1 range; e.g. 128 becomes about 0.502.
        color.a = value / 255f;

        if (value == 0)
        {
            color.a = 0f;
        }

        obj.color = color;
    }

    /// <summary>
    /// 拓展 动态获取物体
    /// </summary>
    public static T GetComponent<T>(this Transform obj, string path)
    {
        // Transform.Find takes a slash-separated path relative to obj, e.g. "Panel/Title"; when
        // nothing matches, the result is default(T), which is null for component types.
        var comp = obj.Find(path);

        if (comp != null)
        {
            return comp.gameObject.GetComponent<T>();
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// 拓展 判断字符空 串
    /// </summary>
    public static bool IsNull(this string str)
    {
        // True only for null or zero length; a whitespace string such as " " counts as non-empty.
        if (str == null || str.Length <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 拓展 设置UI位置 根据An的值
    /// </summary>
    public static void SetUIPositionAn(this Graphic componet, Vector2 vec2)
    {
        RectTransform rectTran = componet.gameObject.transform as RectTransform;
        if (rectTran != null)
        {
            // anchoredPosition is measured from the anchor reference point, so the same vector
            // lands in different places under different anchor settings.
            rectTran.anchoredPosition = vec2;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
    }

    /// <summary>
    /// 拓展 获得UI位置 根据an的值
    /// </summary>
    public static Vector2 GetUIPositionAn(this Graphic componet)
    {
        RectTransform rectTran = componet.gameObject.transform as RectTransform;

        if (rectTran != null)
        {
            return rectTran.anchoredPosition;
        }

        Debug.LogError("Not have RectTransform");

        return Vector2.zero;
    }

    /// <summary>
    /// 两个UI 交换位置
    /// </summary>
    public static void SwapUIPositionAn(Graphic componet1, Graphic componet2)
    {
        RectTransform rectTran1 = componet1.gameObject.transform as RectTransform;
        RectTransform rectTran2 = componet2.gameObject.transform as RectTransform;

        // Both objects must be RectTransforms; otherwise neither position changes and an error is
        // logged.
        if (rectTran1 != null && rectTran2 != null)
        {
            Vector2 temp = rectTran1.anchoredPosition;
            rectTran1.anchoredPosition = rectTran2.anchoredPosition;
            rectTran2.anchoredPosition = temp;
        }
        else
        {
            Debug.LogError("Swap Error!  Not have RectTransform");
        }
    }
}
