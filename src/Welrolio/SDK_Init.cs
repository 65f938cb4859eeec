/*
 * Static helpers for third-party SDK setup. Init hands the canvas to NorvarioSDK with the
 * GoogleAndIos purchase type, SetAccount only logs the device ID and bundle version, and InitBugly
 * turns on Bugly's exception handler.
 */
using UnityEngine;
using cn.best.appsdk; //import the namespace
using System;

namespace Welrolio
{
	public class SDK_Init
	{
		static System.Action m_CompleteInitAction;

		public static void Init(Canvas _canvas)
		{
			NorvarioSDK.Instance.Init(_canvas, IAPTYPE.GoogleAndIos, false);
		}
		public static void SetAccount()
		{
			Debug.Log("TalkingDataGA.GetDeviceId()" + TalkingDataGA.GetDeviceId() + "CurrentBundleVersion.version" + CurrentBundleVersion.version);
		}


		//Bugly 第三方SDK集成
		private static void InitBugly()
		{
			BuglyAgent.EnableExceptionHandler();
			BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
		}
	}
}
