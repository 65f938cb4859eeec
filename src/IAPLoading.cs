/*
 * Spinning loading overlay for in-app purchases: Awake registers the static instance and
 * initializes IAPManager, Update rotates the icon each frame, and StartLoading/StopLoading toggle
 * the background and input blocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPLoading : MonoBehaviour
{
	public Image loadingIcon;
	public Image LoadBgImage;
    public Image maskImage;

	//旋转速度
	public float rotateSpeed = 180f;

	//单例 Singleton

	 public static IAPLoading Instance { get; private set; }

	//初始化函数，每当被实例化的时候触发
	void Awake ()
	{
		Instance = this;

		IAPManager.Instance.Init();
	}


	void Start ()
	{

	}


	//每一帧刷新
	void Update ()
	{
		// Rotating about the negative forward axis spins the icon clockwise at rotateSpeed degrees
		// per second, independent of frame rate.
		loadingIcon.transform.Rotate (-Vector3.forward * rotateSpeed * Time.deltaTime);
	}


	//开始运行
	public void StartLoading ()
	{
		LoadBgImage.gameObject.SetActive (true);
        maskImage.raycastTarget = true;
	}

	//停止运行
	public void StopLoading ()
	{
		LoadBgImage.gameObject.SetActive (false);
        maskImage.raycastTarget = false;
	}
}
