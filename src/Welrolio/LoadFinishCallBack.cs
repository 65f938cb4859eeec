using System;

namespace Welrolio
{
    /// <summary>
    /// 资源加载完成回调
    /// </summary>
    public delegate void LoadFinishCallBack(UnityEngine.Object Asset);
}
