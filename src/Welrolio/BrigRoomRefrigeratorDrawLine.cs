/*
 * Two drag-to-draw pattern pads on a 3 by 3 grid of cells. While dragging, GetPos maps the pointer
 * to a cell; each step to a neighbouring cell appends a letter looked up from the product of the
 * two cell numbers, extends a LineRenderer by one point and calls Show on that cell's image. On
 * drag end the letters are compared with the accepted patterns in m_Key, then the line, letters
 * and images are reset. BrigRoomRefrigeratorLock opens its lock on a match and ignores new drags
 * once opened; DrawSpell only logs the result and uses narrower hit bands with gaps between cells.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;
using System;
using UnityEngine.UI;
namespace Welrolio
{
    public class BrigRoomRefrigeratorLock : LockBase, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public LineRenderer m_Line;
        public Vector2[] m_PointPos;
        public RectTransform m_LineTrans;
        public RectTransform m_Trans;
        /// <summary>
        /// Last reached cell, as grid coordinates from -1 to 1 and as cell number 1 to 9.
        /// </summary>
        int m_preX, m_preY,m_prePos;
        /// <summary>
        /// Letters collected in the current stroke; its length is also the index of the line's last
        /// point.
        /// </summary>
        private string m_myKey = string.Empty;
        private string[] m_Key = new string[]{
            "bjjln","nlbbj"
        };
        /// <summary>
        /// Keyed by the product of two neighbouring cell numbers, so a step in either direction
        /// gives the same letter. The 20 keys are exactly the products of the 20 neighbouring pairs
        /// on the grid (6 across, 6 down, 8 diagonal); for example cells 1 and 2 give key 2.
        /// </summary>
        private Dictionary<int, string> m_Values = new Dictionary<int, string>()
        {
           {2,"a" },
           {4,"b" },
           {5,"c" },
           {8,"d" },
           {10,"e" },
           {12,"f" },
           {6,"g" },
           {15,"h" },
           {18,"i" },
           {28,"j" },
           {32,"k" },
           {20,"l" },
           {35,"m" },
           {40,"n" },
           {45,"o" },
           {30,"p" },
           {48,"q" },
           {54,"r" },
           {56,"s" },
           {72,"t" }
        };
        /// <summary>
        /// Indexed by cell number minus one, so at least nine images in cell order are needed.
        /// </summary>
        public Image[] m_lightImage;
        /// <summary>
        /// Set only when the drag began on a cell; OnDrag and OnEndDrag do nothing otherwise.
        /// </summary>
        bool m_StartDraw = false;

        /// <summary>
        /// OpenInit and CloseInit only defer to LockBase.
        /// </summary>
        protected override void CloseInit()
        {
            base.CloseInit();
        }
        protected override void OpenInit()
        {
            base.OpenInit();
        }


       
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Once the lock is open, no new stroke begins.
            if (m_LockOpened)
            {
                return;
            }
            int x, y;
            if (GetPos(eventData.position, out x, out y))
            {



                Debug.Log("x= " + x + "y" + y);
                m_preX = x;
                m_preY = y;
				// The line's start goes on the cell centre at 100 units per cell step; later
				// points are offsets from it.
				m_LineTrans.anchoredPosition=new Vector2(x*100,y*100);
                // Cells are numbered row by row from the top left: x=-1,y=1 gives 1, x=0,y=0 gives
                // 5, x=1,y=-1 gives 9.
                m_prePos = m_preX + 2 + ((-m_preY) + 1) * 3;
                m_StartDraw = true;
                m_lightImage[m_prePos-1].Show();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_StartDraw == false)
            { 
                return;
            }
            int x, y;
            // Reads Input.mousePosition here, while OnBeginDrag reads the event position.
            if (GetPos(Input.mousePosition, out x, out y))
            {
                int offsetX = x - m_preX;
                int offsetY = y - m_preY;
                // Together with the next check, only the eight neighbouring cells pass: staying on
                // the same cell (0,0) fails here, and an offset with a 2 in it, such as (1,2),
                // fails below.
                if (Mathf.Abs(offsetX) != 1 && Mathf.Abs(offsetY) != 1)
                {
                    return;
                }
                if (Mathf.Abs(offsetX) > 1 || Mathf.Abs(offsetY) > 1)
                {
                    return;
                }
                int pos = x + 2 + ((-y) + 1) * 3;
                int key = (pos) * (m_prePos);
                Debug.Log("key =" + key + "m_prePos =" + m_prePos);
                // With no letter the step is dropped: no cell is shown and the stroke is
                // unchanged.
                if (!m_Values.ContainsKey(key))
                {

                    return;
                }
                m_lightImage[pos-1].Show();
				string value = m_Values[key];
				// Computed before m_myKey grows, so it reads the current last point and adds 100
				// units per cell moved.
				Vector3 linePoint = m_Line.GetPosition(m_myKey.Length) + new Vector3(offsetX * 100, offsetY * 100, 0);
                m_preX = x;
                m_preY = y;
                m_prePos = pos;
                m_myKey += value;
                Debug.Log("OnDrag =" + value +" m_myKey="+m_myKey+"x ="+x+"y="+y+"pos" + pos+"offsetX ="+ offsetX+"offsetY ="+offsetY);
				// The point count is the letter count plus one: the start point and one point per
				// step.
				m_Line.positionCount = m_myKey.Length + 1;
				m_Line.SetPosition(m_myKey.Length, linePoint);
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_StartDraw == false)
            {
                return;
            }
            int index = 0;
            bool found = false;
            // A pattern matches only if the lengths are equal and every character agrees; found
            // stays false for an empty stroke, and the loop stops at the first match.
            for (; index < m_Key.Length; index++)
            {
                if (m_myKey.Length == m_Key[index].Length)
                {
                    for (int i = 0; i < m_myKey.Length; i++)
                    {
                        if (m_Key[index][i] == m_myKey[i])
                        {
                            found = true;
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            Debug.Log("found"+found);
            // The reset happens on every drag end, matched or not, so each stroke starts fresh.
            m_myKey = string.Empty;
            m_StartDraw = false;
			// One point is left, set to zero from the zero array; the next OnBeginDrag places it
			// through m_LineTrans.
			m_Line.positionCount = 1;
			m_Line.SetPositions(new Vector3[2]);
            for (int i = 0; i < m_lightImage.Length; i++)
            {
                m_lightImage[i].Hide();
            }

            // LockOpen runs after the reset, so the grid is cleared before the chats start.
            if(found)
            {
                LockOpen();
            }

        }

        public override void LockOpen()
        {
            base.LockOpen();
            // Each next chat is started from the callback given with the one before it: 10200,
            // then 10201, then 10202.
            Window_Chat.ChargeStartChat("10200", ()=>{
                Window_Chat.ChargeStartChat("10201", () => {
                    Window_Chat.ChargeStartChat("10202", () => { }, false);
                }, false);
            }, false);
            
        }

        /// <summary>
        /// Converts a screen point into m_Trans local space with Camera.main and sorts each axis
        /// into 100-wide bands centred at -100, 0 and 100, between -150 and 150. Points outside,
        /// points exactly on a band edge such as x = 50, and failed conversions return false.
        /// Example: local (80,-120) gives x=1, y=-1, which is cell 9.
        /// </summary>
        public bool GetPos(Vector2 screenPos, out int x, out int y)
        {
            x = 0;y = 0;
            // The out parameter reuses screenPos, so the checks below read local coordinates.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans, screenPos, Camera.main, out screenPos))
            {
                if (screenPos.x > -150)
                {
                    if (screenPos.x < -50)
                    {
                        x = -1;
                    }
                    else if (screenPos.x > -50)
                    {
                        if (screenPos.x < 50)
                        {
                            x = 0;
                        }
                        else if (screenPos.x > 50)
                        {
                            if (screenPos.x < 150)
                            {
                                x = 1;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // Positive local y is the top row (y=1), matching the cell numbering used by the
                // callers.
                if (screenPos.y < 150)
                {
                    if (screenPos.y > 50)
                    {
                        y = 1;
                    }
                    else if (screenPos.y < 50)
                    {
                        if (screenPos.y > -50)
                        {
                            y = 0;
                        }
                        else if (screenPos.y < -50)
                        {
                            if (screenPos.y > -150)
                            {
                                y = -1;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
               
                return true;

            }
            // Also false when the screen point can't be mapped onto m_Trans's plane.
            return false;
        }



    }




    /// <summary>
    /// Same drawing as the lock above but with no opened state: a stroke can start at any time, and
    /// a match is only logged.
    /// </summary>
    public class DrawSpell : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public LineRenderer m_Line;
        public Vector2[] m_PointPos;
        public RectTransform m_LineTrans;
        public RectTransform m_Trans;
        int m_preX, m_preY,m_prePos;
        private string m_myKey = string.Empty;
        private string[] m_Key = new string[]{
            "bjjln","nlbbj"
        };
        private Dictionary<int, string> m_Values = new Dictionary<int, string>()
        {
           {2,"a" },
           {4,"b" },
           {5,"c" },
           {8,"d" },
           {10,"e" },
           {12,"f" },
           {6,"g" },
           {15,"h" },
           {18,"i" },
           {28,"j" },
           {32,"k" },
           {20,"l" },
           {35,"m" },
           {40,"n" },
           {45,"o" },
           {30,"p" },
           {48,"q" },
           {54,"r" },
           {56,"s" },
           {72,"t" }
        };
        public Image[] m_lightImage;
        bool m_StartDraw = false;

        public void OnBeginDrag(PointerEventData eventData)
        {
            int x, y;
            if (GetPos(eventData.position, out x, out y))
            {
                m_preX = x;
                m_preY = y;
				m_LineTrans.anchoredPosition=new Vector2(x*100,y*100);
                m_prePos = m_preX + 2 + ((-m_preY) + 1) * 3;
                m_StartDraw = true;
                m_lightImage[m_prePos-1].Show();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_StartDraw == false)
            { 
                return;
            }
            int x, y;
            if (GetPos(Input.mousePosition, out x, out y))
            {
                int offsetX = x - m_preX;
                int offsetY = y - m_preY;
                if (Mathf.Abs(offsetX) != 1 && Mathf.Abs(offsetY) != 1)
                {
                    return;
                }
                if (Mathf.Abs(offsetX) > 1 || Mathf.Abs(offsetY) > 1)
                {
                    return;
                }
                int pos = x + 2 + ((-y) + 1) * 3;
                int key = (pos) * (m_prePos);
                Debug.Log("key =" + key + "m_prePos =" + m_prePos);
                if (!m_Values.ContainsKey(key))
                {

                    return;
                }
                m_lightImage[pos-1].Show();
				string value = m_Values[key];
				Vector3 linePoint = m_Line.GetPosition(m_myKey.Length) + new Vector3(offsetX * 100, offsetY * 100, 0);
                m_preX = x;
                m_preY = y;
                m_prePos = pos;
                m_myKey += value;
                Debug.Log("OnDrag =" + value +" m_myKey="+m_myKey+"x ="+x+"y="+y+"pos" + pos+"offsetX ="+ offsetX+"offsetY ="+offsetY);
				m_Line.positionCount = m_myKey.Length + 1;
				m_Line.SetPosition(m_myKey.Length, linePoint);
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_StartDraw == false)
            {
                return;
            }
            int index = 0;
            bool found = false;
            for (; index < m_Key.Length; index++)
            {
                if (m_myKey.Length == m_Key[index].Length)
                {
                    for (int i = 0; i < m_myKey.Length; i++)
                    {
                        if (m_Key[index][i] == m_myKey[i])
                        {
                            found = true;
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            // The result goes only to the log; no other action follows a match here.
            Debug.Log("found"+found);
            m_myKey = string.Empty;
            m_StartDraw = false;
			m_Line.positionCount = 1;
			m_Line.SetPositions(new Vector3[2]);
            for (int i = 0; i < m_lightImage.Length; i++)
            {
                m_lightImage[i].Hide();
            }

        }

        /// <summary>
        /// Bands here are 50 wide, centred at -100, 0 and 100, with 50-wide gaps between them that
        /// return false; for example local x = -60 lies between the left and middle bands and
        /// fails.
        /// </summary>
        public bool GetPos(Vector2 screenPos, out int x, out int y)
        {
            x = 0;y = 0;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans, screenPos, Camera.main, out screenPos))
            {
                if (screenPos.x > -125)
                {
                    if (screenPos.x < -75)
                    {
                        x = -1;
                    }
                    else if (screenPos.x > -25)
                    {
                        if (screenPos.x < 25)
                        {
                            x = 0;
                        }
                        else if (screenPos.x > 75)
                        {
                            if (screenPos.x < 125)
                            {
                                x = 1;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                // The same banding applies to y, with positive y as the top row.
                if (screenPos.y < 125)
                {
                    if (screenPos.y > 75)
                    {
                        y = 1;
                    }
                    else if (screenPos.y < 25)
                    {
                        if (screenPos.y > -25)
                        {
                            y = 0;
                        }
                        else if (screenPos.y < -75)
                        {
                            if (screenPos.y > -125)
                            {
                                y = -1;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;

            }
            return false;
        }
	}
}
