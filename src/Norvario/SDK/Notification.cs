/*
 * Names the notification events, and pairs a registration target with an Action<object> handler
 * for listeners that are kept outside the center.
 */
using System;
namespace Norvario.SDK
{
    /// <summary>
    /// 通知结果事件的 名称
    /// </summary>
    public enum NotificationName
    {
        RefreshGlod, //刷新金币
		RefreshLanguage,//刷新选择语言框
    }
    
    /// <summary>
    /// 不受中心影响的通知拿到的结构
    /// </summary>
    public struct NotCenterStruct
    {
        public object regTaget; //注册目标
        public Action<object> action; //传递方式
    }
}
