/*
 * Drives the settings window, the language texts and the sound manager. Language clicks move
 * GameDataManager.Language through a fixed order and relabel open windows at once. SetTextId fills
 * its label when it is enabled, and the sound setting decides whether music and effects play. Test
 * texts carry a language prefix such as "en:", which the assertions check.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welrolio.Tests
{
    public class SettingTests : GameTest
    {
        /// <summary>
        /// Turns a TextID into the numeric string key that LanguageManager looks up.
        /// </summary>
        private static string Text(TextID id) { return LanguageManager.Instance.GetText(((int)id).ToString()); }

        [Fact]
        public void SettingsToggleSoundAndCycleTheLanguageRelabellingOpenWindows()
        {
            StartGame();
            GameDataManager.Language = 2;
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            Window_Setting setting = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
            Assert.Equal("ON", setting.m_SoundText.text);
            Assert.StartsWith("en:", setting.m_TitleText.text);

            // From 2 a click goes to 6, then to 1, then back to 2; from 4 it goes to 5. The free
            // gold image on the common window changes with the language: sprite 2 under 6 and
            // sprite 0 under 2.
            setting.Btn_LanguageClick();
            Assert.Equal(6, GameDataManager.Language);
            Assert.StartsWith("ja:", setting.m_TitleText.text);
            Assert.Equal(Text(TextID.SoundTitle), setting.m_SoundTitleText.text);
            Assert.Same(common.m_freeSprite[2], common.m_FreeGoldImage.sprite);
            setting.Btn_LanguageClick();
            Assert.Equal(1, GameDataManager.Language);
            Assert.StartsWith("ch:", setting.m_LanguageText.text);
            setting.Btn_LanguageClick();
            Assert.Equal(2, GameDataManager.Language);
            Assert.Same(common.m_freeSprite[0], common.m_FreeGoldImage.sprite);
            GameDataManager.Language = 4;
            setting.Btn_LanguageClick();
            Assert.Equal(5, GameDataManager.Language);

            // Switching sound off stops the music and sets the button to OFF; switching it back on
            // plays the music again.
            setting.Btn_SoundClick();
            Assert.False(GameDataManager.IsOpenSound);
            Assert.Equal("OFF", setting.m_SoundText.text);
            Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
            setting.Btn_SoundClick();
            Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
            setting.Btn_Home();
            Assert.False(setting.gameObject.activeSelf);
        }

        [Fact]
        public void LabelsTakeTheChosenLanguageIncludingThoseSetOnEnable()
        {
            StartGame();
            GameDataManager.Language = 3;
            // Loads the texts for the language just set, before they are read.
            LanguageManager.Instance.GetLanguageInfo();
            Assert.StartsWith("ge:", Text(TextID.SettingTitle));

            GameObject label = new GameObject("Label", typeof(Text));
            // The label stays inactive until textId is set, so SetTextId fills it when it becomes
            // active.
            label.SetActive(false);
            SetTextId setText = label.AddComponent<SetTextId>();
            setText.m_text = label.GetComponent<Text>();
            setText.textId = ((int)TextID.StoreTitle).ToString();
            label.SetActive(true);
            Assert.Equal(Text(TextID.StoreTitle), setText.m_text.text);
            Assert.StartsWith("ge:", setText.m_text.text);
        }

        [Fact]
        public void MusicAndEffectsFollowTheSoundSetting()
        {
            StartGame();
            SoundManager sound = SoundManager.Instance;
            Assert.Equal(SoundName.gameBg.ToString(), sound.m_ASBGM.clip.name);
            Assert.True(sound.m_ASBGM.isPlaying);
            sound.PlayEffect(SoundName.pickup);
            Assert.Equal(SoundName.pickup.ToString(), sound.m_ASEffect.LastOneShot.name);

            // With sound off, the button effect is skipped, so the last one-shot is still pickup.
            // PlayBGM swaps the clip to manBgm without starting it, and PlayBGM() resumes that
            // clip once sound is back on.
            GameDataManager.IsOpenSound = false;
            sound.PauseBGM();
            sound.PlayEffect(SoundName.button);
            Assert.Equal(SoundName.pickup.ToString(), sound.m_ASEffect.LastOneShot.name);
            sound.PlayBGM(SoundName.manBgm);
            Assert.False(sound.m_ASBGM.isPlaying);
            Assert.Equal(SoundName.manBgm.ToString(), sound.m_ASBGM.clip.name);
            GameDataManager.IsOpenSound = true;
            sound.PlayBGM();
            Assert.True(sound.m_ASBGM.isPlaying);
        }
    }
}
