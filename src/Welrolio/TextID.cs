/*
 * Gives each text key a fixed int ID, so text can be looked up by number. Because every value is
 * set explicitly, reordering the members does not change the IDs.
 */
namespace Welrolio
{
	/// <summary>
	/// 文本ID
	/// </summary>
	public enum TextID : int
	{
		/// <summary>
		/// General titles and messages run from 100 through 126 with no gaps. A new message key can
		/// take 127 without clashing with the button block.
		/// </summary>
		Language = 100,            //语言
		SettingTitle = 101,     //设置标题
		PurchaseSuccess = 102,     //购买成功
		PurchaseFailed =103,     //购买失败
		TrapedTitle = 104,  //被困层
		UseGoldContent = 105,   //是否花费
		AdRewardGold = 106, //广告赠送这些金币
		AdEnough = 107, //今日领取已达上限
		AdNotReady = 108, //广告未准备好
		SkipContent = 109,       //是否跳过广告
		RewardGold = 110,   //赠送金币
		GoldNotEnough = 111,    //金币不足
		ConnectionFailedTitle = 112,       //连接失败
		ConnectionFailedContent = 113,     //无网络或网络数据
		CongratulationTitle = 114,  //恭喜  
		CongratulationContent = 115,   //恭喜你脱离基里监狱
		RestoreSuccess =116,    //恢复成功 
		RestoreFailed =117,     //恢复失败
		ApriseContent =118, //赠送 1000金币
		LanguageTitle = 119,
		SoundTitle = 120,
		
		Mission1 = 121,     //监舍取得香皂
		Mission2 = 122,     //牢房取得密码条
		Mission3 = 123,     //牢房取得对讲机

		StoreTitle = 124,
		DeleteSaveContent = 125,    //删除存档的内容
		TipTitle = 126,

		/// <summary>
		/// Button labels form a separate block that starts at 200 and runs through 214.
		/// </summary>
		BtnRestorePurchase=200,     //恢复购买
		BtnRemoveAd = 201,          //"去除广告"
		BtnYes =202,                //"是"
		BtnCancel =203,             //"取消"
		BtnBuyGold =204,            //购买金币
		BtnFreeGold =205,           //免费得金币
		BtnGetGold = 206,            //领取两倍金币
		BtnWatchAd =207,            //观看视频
		BtnSkip =208,               //跳出This
		BtnAppraise = 209,          //appp评价
		BtnRestry = 210,            //重新尝试提示
		BtnBackToStart = 211,
		BtnBackToSkip = 212,
		BtnConfirmBird = 213,
        BtnNoHintTitle = 214,

		/// <summary>
		/// These two keys sit outside both blocks, at 560 and 3000. Any new key needs a number that
		/// none of these blocks or keys uses.
		/// </summary>
		GiftBagTimeWait=560,
		MissionName =3000,
    }
}
