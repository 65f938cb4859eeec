/*
 * Names the UI windows, numbered from zero in the order they are declared. Inserting a member
 * shifts the value of every member after it.
 */
namespace Welrolio
{
	/// <summary>
	/// 窗口层
	/// </summary>
	public enum WindowName
	{
		Window_Start,  //开始界面
		Window_Bag , //背包
		Window_Chat, //对话
		Window_CW, //保存档位 读取档位
		Window_Common, //公共界面
		Window_Setting, //设置界面		//注意为了方便选择，请不要改变顺序
		Window_Store, 	//内购界面，包括了咨询界面
        Window_Pause, //顶部暂停界面
		Window_Aprise,
		Window_AlreadyBuyTip,
		Window_GiftKey,
	}

}
