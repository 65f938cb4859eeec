/*
 * Lets the player paint an image in, or scratch it away, by dragging. InitTex builds the working
 * texture m_nowTex from the sprite's texture, blank in Draw mode and full in Eraser mode, and
 * binds it to the material's _RendTex. A press stamps the chosen shape, and Update keeps stamping
 * while the pointer is held. On release, the texture's total alpha is compared with the source's
 * total, and the operation completes once the ratio passes m_CompleteRate. Completion shows the
 * source texture or disables the image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welrolio
{
    public class OperationDrawEraser : OperationBase,IPointerDownHandler, IPointerUpHandler
    {
        public enum DrawType
        {
            Eraser,
            Draw,
        }

        public enum DrawShape
        {
            Diamond,
            Circle,
        }

        protected delegate void DrawTypeDelegate(ref int x, ref int y, Color color);

        protected delegate void DrawShapeDelegate(Vector2 position);

        public DrawType m_DrawType;

        public DrawShape m_DrawShape = DrawShape.Circle;

        /// <summary>
        /// Brush size in texture pixels; InitTex halves it into m_radius, so the default 80 gives
        /// radius 40 and m_sqrRadius 1600.
        /// </summary>
        public int m_BrushScale = 80;

        public Image m_Image;

        public Texture2D m_regionTex;

        protected Texture2D m_nowTex;

        protected RectTransform m_trans;

        protected Canvas m_canvas;

        protected bool m_isEnter;

        protected int m_radius;

        protected int m_halfRadius;

        protected int m_sqrRadius;

        /// <summary>
        /// Sum of alpha over every pixel of the source texture, built up in InitTex; it is the 100%
        /// mark for the coverage ratio.
        /// </summary>
        protected float m_maxAlpha;

        /// <summary>
        /// In Draw mode, completion needs more than this share of the source alpha painted in; in
        /// Eraser mode, less than 1 minus this share left. With 0.75 these are above 75% and below
        /// 25%.
        /// </summary>
        public float m_CompleteRate = 0.75f;

        /// <summary>
        /// Texture pixels per local UI unit, for example a 512-pixel texture on a 256-unit rect
        /// gives 2.
        /// </summary>
        protected Vector2 m_Ratio;

        protected Vector2 m_halfSizedelta;

        protected Vector2 m_startPos = Vector2.zero;

        protected Vector2 m_endPos = Vector2.zero;

        protected DrawShapeDelegate m_DrawShapeMethod;

        protected DrawTypeDelegate m_DrawTypeMethod;

        protected Window_Bag m_Bag;

        /// <summary>
        /// For a restored completion InitTex never runs, so Complete relies on m_Image and
        /// m_regionTex as set in the inspector.
        /// </summary>
        public override void Init()
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (m_Value == 1)
            {
                Complete(1);
            }
            else
            {
                InitTex();
            }
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            // A completed operation takes no more strokes.
            if (m_Value == 1)
            {
                return;
            }
            if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !m_Bag.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                return;
            }
            // Reads Input.mousePosition rather than the event position; the stroke starts only if
            // that point maps into the rect.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_startPos))
            {
                m_isEnter = true;
                m_DrawShapeMethod(m_startPos);
            }
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            if (m_Value == 1)
            {
                return;
            }
            if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !m_Bag.IsSelect(m_NeedSelectItemName))
            {
                return;
            }
            m_isEnter = false;
            // Adds up alpha over the whole texture on each release. For example, with m_maxAlpha
            // 10000, a Draw sum of 8000 gives 0.8, above 0.75, and completes; an Eraser sum of
            // 2000 gives 0.2, below 0.25, and completes.
            float alpha = 0;
            for (int i = 0; i < m_nowTex.width; i++)
            {
                for (int j = 0; j < m_nowTex.height; j++)
                {
                    alpha += m_nowTex.GetPixel(i, j).a;
                }
            }
            bool isComplete = false;
            if (m_DrawType == DrawType.Draw)
            {
                if (alpha / m_maxAlpha > m_CompleteRate)
                {
                    isComplete = true;
                }
            }
            else
            {
                if (alpha / m_maxAlpha < (1 - m_CompleteRate))
                {
                    isComplete = true;
                }
            }
            if (isComplete)
            {
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    m_Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    m_Bag.DeleteItem(m_DeleteItemNames[i]);
                }
                m_Value = 1;
                CompleteTween();
            }
        }

        public override void CompleteTween()
        {
            base.CompleteTween();
            if (m_DrawType == DrawType.Draw)
            {
                m_Image.material.SetTexture("_RendTex", m_regionTex);
            }
            else
            {
                m_Image.enabled = false;
            }
        }

        public override void Complete(int type = 0)
        {
            base.Complete(type);
            if (m_DrawType == DrawType.Draw)
            {
                m_Image.material.SetTexture("_RendTex", m_regionTex);
            }
            else
            {
                m_Image.enabled = false;
            }
        }

        /// <summary>
        /// Replaces m_Image and m_regionTex with this object's Image and its sprite texture.
        /// GetPixel needs that texture to be readable.
        /// </summary>
        public void InitTex()
        {
            m_radius = m_BrushScale / 2;
            m_halfRadius = m_radius / 2;
            m_sqrRadius = m_radius * m_radius;
            m_trans = transform as RectTransform;
            m_halfSizedelta = m_trans.sizeDelta / 2;
            m_canvas = UIRoot.Instance.m_Canvas;
            if (m_DrawShape == DrawShape.Circle)
            {
                m_DrawShapeMethod = DrawCircle;
            }
            else
            {
                m_DrawShapeMethod = DrawDiamond;
            }
            // The opposite method fills the starting texture: Eraser copies every pixel with alpha
            // 0, so Draw mode starts blank, while Draw copies it whole, so Eraser mode starts
            // full.
            DrawTypeDelegate fillMethod;
            if (m_DrawType == DrawType.Draw)
            {
                m_DrawTypeMethod = Draw;
                fillMethod = Eraser;
            }
            else
            {
                m_DrawTypeMethod = Eraser;
                fillMethod = Draw;
            }
            m_Image = GetComponent<Image>();
            m_regionTex = m_Image.sprite.texture;
            m_Ratio = new Vector2(m_regionTex.width / m_trans.sizeDelta.x, m_regionTex.height / m_trans.sizeDelta.y);

            m_nowTex = new Texture2D(m_regionTex.width, m_regionTex.height, TextureFormat.RGBA32, false);
            for (int i = 0; i < m_regionTex.width; i++)
            {
                for (int j = 0; j < m_regionTex.height; j++)
                {
                    Color color = m_regionTex.GetPixel(i, j);
                    m_maxAlpha += color.a;
                    fillMethod(ref i, ref j, color);
                }
            }

            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex);

        }

        /// <summary>
        /// While the pointer is held, stamps a square at the current point and one more halfway
        /// from the last point, to fill gaps between frames. It always uses DrawDiamond, whatever
        /// m_DrawShape says.
        /// </summary>
        protected void Update()
        {
            if (m_isEnter)
            {
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_endPos))
                {
                    DrawDiamond(m_endPos);

                    Vector2 centerPos = (m_startPos + m_endPos) / 2f;
                    DrawDiamond(centerPos);
                }
                m_startPos = m_endPos;
            }
        }

        private void DrawCircle(Vector2 position)
        {
            // Adding half the rect size turns a point measured from the rect's centre into one
            // from its lower-left corner. For example, in a 256-wide rect with ratio 2, local x of
            // -128 maps to column 0.
            int centerX = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
            int centerY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);
            int lastColumn = m_nowTex.width - 1;
            for (int x = -m_radius; x <= m_radius; x++)
            {
                int posX = centerX + x;
                // Column 0 and the last column are never painted, because of the check below and
                // posX > 0. Row 0 is skipped too, because posY > 0. Only pixels with x squared
                // plus y squared below m_sqrRadius are changed.
                if (posX >= lastColumn)
                {
                    break;
                }
                if (posX > 0)
                {
                    for (int y = -m_radius; y <= m_radius; y++)
                    {
                        if (x * x + y * y < m_sqrRadius)
                        {
                            int posY = centerY + y;
                            if (posY >= m_nowTex.height)
                            {
                                break;
                            }
                            if (posY > 0)
                            {
                                m_DrawTypeMethod(ref posX, ref posY, m_regionTex.GetPixel(posX, posY));
                            }
                        }
                    }
                }
            }
            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex);
        }

        /// <summary>
        /// Despite the name, this covers every pixel in the square of side 2 times m_radius plus 1
        /// around the point, with the same edge columns and row skipped as in DrawCircle.
        /// </summary>
        private void DrawDiamond(Vector2 position)
        {
            int centerX = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
            int centerY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);
            int lastColumn = m_nowTex.width - 1;
            for (int x = centerX - m_radius; x <= centerX + m_radius; x++)
            {
                for (int y = centerY - m_radius; y <= centerY + m_radius; y++)
                {
                    if (x >= lastColumn || y >= m_nowTex.height)
                    {
                        break;
                    }
                    if (x > 0 && y > 0)
                    {
                        m_DrawTypeMethod(ref x, ref y, m_regionTex.GetPixel(x, y));
                    }

                }
            }
            // Apply uploads the changed pixels, and the texture is bound again after every stamp.
            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex);
        }

        private void Draw(ref int x, ref int y, Color color)
        {
            m_nowTex.SetPixel(x, y, color);
        }

        /// <summary>
        /// Keeps the source colour but sets alpha to 0, so the pixel is cleared.
        /// </summary>
        private void Eraser(ref int x, ref int y, Color color)
        {
            color.a = 0;
            m_nowTex.SetPixel(x, y, color);
        }
    }

}
