/*
 * Keeps an Image stretched as a straight line between two UI points: Start prepares the line
 * object once, then Update re-fits its position, length and angle to Point1 and Point2 every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Welrolio
{
	public class AlClinicDrawLineUseImage : MonoBehaviour
	{
		//线起点
		public RectTransform Point1 ;  
		//线终点
		public RectTransform Point2;
		//线段物体
		public GameObject Line;
		//线物体中的RectTransform组建
		RectTransform lineObjRT;
		//线物体中的Image组件
		Image lineObjImg;

		//线宽度
		[Header("线宽度")]
		public float lineWidth = 15f;

		void Start ()
		{
			lineObjRT = Line.GetComponent<RectTransform> ();
			//中心点设在线的左边，这样设置旋转方向
			lineObjRT.pivot = new Vector2 (0f, 0.5f);
			lineObjRT.localScale = Vector3.one;
			lineObjImg = Line.GetComponent<Image> ();
			lineObjImg.raycastTarget = false;
			lineObjRT.SetParent (transform);
			// Zero size until the first Update sets length and width.
			lineObjRT.sizeDelta = Vector2.zero;
		}

		void Update ()
		{
			//线左端设在起点，这样只需计算线的长度和方向
			lineObjRT.anchoredPosition = Point1.anchoredPosition;
			Vector3 dir = Point2.anchoredPosition - Point1.anchoredPosition;
			//根据两点算出距离并设置为线的长度
			lineObjRT.sizeDelta = new Vector2 (
				Vector2.Distance (Point2.anchoredPosition, Point1.anchoredPosition),
				lineWidth);
			//再根据两点算出角度并设置线的方向（因为Atan2是弧度制）
			float angle = Mathf.Atan2(dir.y , dir.x) * Mathf.Rad2Deg;
			// Example: Point1 (0,0) and Point2 (100,100) give length about 141.4 and angle 45
			// degrees, rotated about the left-end pivot set in Start.
			lineObjRT.localRotation = Quaternion.Euler (0f, 0f, angle);
		}
	}

}
