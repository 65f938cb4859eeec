/*
 * Declares options for DOTween-based animations: what to do once an animation ends, whether it
 * plays forward once or ping-pongs back and forth, and which kind of tween to run.
 */
using DG.Tweening;
using UnityEngine;
namespace Welrolio
{
	/// <summary>
	/// 针对DoTween.cs的扩展，表示动画结束以后要做的事情
	/// </summary>
	public enum PlayFrameEndType
	{
		None,		//不执行操作	执行动作：无
		Disable,	//隐藏			执行动作：SetFalse 第一层子物体
		Destroy,	//销毁			执行动作：Destroy 
		Show,       //显示。       执行动作： SetActive
	}
	public enum PlayFrameType
	{
		Forward,
		PingPong,
	}
	
    /// <summary>
	/// 针对DoTween.cs的扩展，依据加载状态进行处理（当当前物体被生成出来的时候）,过滤大部分没用的参数
	/// 如果带target是有目标的
	/// </summary>
	public enum AnimType
	{
		Move,           	//位移到位置	位移到制定点
		PunchRotate,        //位移旋转 	抖动
		Rotate,             //旋转 		旋转
		Jump ,               //跳跃			跳跃
		Fade,				//渐隐 		透明度发生变化
	}



}
