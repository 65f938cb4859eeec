/*
 * Animates a scrolling distortion on the Image's material. On enable it resets both scroll values
 * to zero and sets the power. It then starts endless linear DOTween loops that move each scroll
 * value from zero to its offset over m_Time seconds. Disabling kills every tween on that material.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class HotAir : MonoBehaviour
    {
        [Range(-1, 1)]
        public float m_XOffset;
        [Range(-1, 1)]
        public float m_YOffset;
        [Range(0, float.MaxValue)]
        public float m_Time;
        [Range(-1, 1)]
        public float m_Power;
        Material m_Material;
        private void Awake()
        {
            Image image = GetComponent<Image>();
            m_Material = image.material;
        }
        private void OnEnable()
        {
            m_Material.SetFloat("_DistortionScrollY", 0);
            m_Material.SetFloat("_DistortionScrollX", 0);

            m_Material.SetFloat("_DistortionPower", m_Power);
            m_Material.DOFloat(m_YOffset, "_DistortionScrollY", m_Time).SetLoops(-1).SetEase(Ease.Linear);
            m_Material.DOFloat(m_XOffset, "_DistortionScrollX", m_Time).SetLoops(-1).SetEase(Ease.Linear);
        }
        private void OnDisable()
        {
            m_Material.DOKill(false);
        }
    }
}
