/*
 * Plays background music and sound effects through two AudioSources that Init creates, so Init
 * must run before any playback call. Clips are loaded on first use by enum name from the sounds
 * asset bundle and then cached. GameDataManager.IsOpenSound decides whether playback starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 

namespace Welrolio
{
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager m_Instance;

		public static SoundManager Instance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
				}
				return m_Instance;
			}
		}

		// 声音管理
		public AudioListener m_AudioListener;
		public AudioSource m_ASBGM;
		public AudioSource m_ASEffect;

		private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

		public void Init()
		{
			m_AudioListener = gameObject.AddComponent<AudioListener>();
			m_ASBGM = gameObject.AddComponent<AudioSource>();
			m_ASEffect = gameObject.AddComponent<AudioSource>();
			// 循环播放
			m_ASBGM.loop = true;
			// 唤醒时不播放
			m_ASBGM.playOnAwake = m_ASEffect.playOnAwake = false;
		}

		/// <summary>
		/// 播放背景音乐
		/// </summary>
		/// <param name="SoundName"></param>
		public void PlayBGM(SoundName SoundName)
		{

			AudioClip clip;
			if (!m_ACDic.TryGetValue(SoundName, out clip))
			{
				clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.welroliosounds, SoundName.ToString());
				m_ACDic.Add(SoundName, clip);
			}
			// Calling again with the same clip already playing does nothing. Switching clips while
			// music plays starts the new clip even with sound off. When nothing is playing, the
			// clip is still assigned, so a later PlayBGM() starts it once sound is on.
			if (m_ASBGM.isPlaying)
			{
				if (m_ASBGM.clip == clip)
				{
					return;
				}
				m_ASBGM.clip = clip;
				m_ASBGM.Play();
			}
			else
			{
				m_ASBGM.clip = clip;
				if (!GameDataManager.IsOpenSound)
				{
					return;
				}
				m_ASBGM.Play();
			}
		}

		/// <summary>
		/// 播放音效
		/// </summary>
		/// <param name="SoundName"></param>
		public void PlayEffect(SoundName SoundName)
		{
			// Returns before loading, so an effect requested while muted is not cached;
			// PlayOneShot lets effects overlap.
			if (!GameDataManager.IsOpenSound)
			{
				return;
			}

			AudioClip clip;
			if (!m_ACDic.TryGetValue(SoundName, out clip))
			{
				clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.welroliosounds, SoundName.ToString());
				m_ACDic.Add(SoundName, clip);
			}
			m_ASEffect.PlayOneShot(clip);
		}

		/// <summary>
		/// Plays whatever clip PlayBGM(SoundName) last assigned, and only when sound is enabled.
		/// </summary>
		public void PlayBGM()
		{
			if (!GameDataManager.IsOpenSound)
			{
				return;
			}
			m_ASBGM.Play();
		}

		public void PauseBGM()
		{
			m_ASBGM.Pause();
		}

	}
}
