/*
 * Passes this RectTransform's world-space bounds to the material as _MinX, _MinY, _MaxX and _MaxY,
 * taken from corners 0 and 2 (bottom-left and top-right), and recomputes them whenever the rect's
 * dimensions change.
 */
using UnityEngine;

namespace Welrolio
{
    public class ParticleMask : MonoBehaviour
    {
        public Material m_Material;
        public void Init()
        {
            Vector3[] corners = new Vector3[4];
            (transform as RectTransform).GetWorldCorners(corners);
            float minX = corners[0].x;
            float minY = corners[0].y;
            float maxX = corners[2].x;
            float maxY = corners[2].y;

            m_Material.SetFloat("_MinX", minX);
            m_Material.SetFloat("_MinY", minY);
            m_Material.SetFloat("_MaxX", maxX);
            m_Material.SetFloat("_MaxY", maxY);
        }
        private void OnRectTransformDimensionsChange()
        {
            Init();
        }

    }
}
