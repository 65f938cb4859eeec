/*
 * Runs the real start path from an empty save. The game waits for the asset bundles before any UI
 * exists, writes default settings and shows the title. Continuing from the title opens the bag and
 * common windows, the Inlet scene and its first chat.
 */
using System.IO;
using Example;
using UnityEngine;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartWaitsForTheBundlesSetsDefaultsAndTheTitleWaitsForItsStartButton()
        {
            // The Japanese system language is why the default language becomes 6 and texts start
            // with "ja:".
            Application.systemLanguage = SystemLanguage.Japanese;
            Host.RegisterStartPrefabs();
            Host.StartGame();
            Assert.True(AssetBundleManager.Instance.IsLoadAseetBundle);
            // UIRoot does not exist while the bundles load; the wait is capped at 600 so a hang
            // fails the test.
            Assert.True(UIRoot.Instance == null);
            Assert.True(EngineHost.RunUntil(() => UIRoot.Instance != null && Title != null, 600));
            EngineHost.RunSeconds(3);

            Assert.True(Title.gameObject.activeSelf);
            Assert.Null(MissionManager.Instance.m_MissionNow);
            Assert.True(File.Exists(Path.Combine(SaveFolder, GameDataManager.settingStr)));
            Assert.Equal(6, GameDataManager.Language);
            Assert.True(GameDataManager.IsOpenSound);
            Assert.True(GameDataManager.GetSetttingData("SaveInstallTime", false));
            Assert.Equal(9999999, GameDataManager.Gold);
            Assert.StartsWith("ja:", LanguageManager.Instance.GetText(((int)TextID.SettingTitle).ToString()));

            // Saved before continuing. After that, the Inlet opens with the first line of chat
            // 10001 on screen and is stored as the last mission.
            GameDataManager.SaveSetting("FirstAnim", "1");
            ContinueFromTitle();
            Assert.Null(Title);
            Assert.True(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            Assert.True(WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(MissionManager.Instance.m_MissionNow.gameObject.activeInHierarchy);
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            Assert.Equal(LanguageManager.Instance.GetText(GameDataManager.m_ChatParagraphDic["10001"].ChatIDS[0]), chat.m_ContentText.text);
            Assert.Equal((int)MissionName.MissionInlet, GameDataManager.LastMission);
        }

        /// <summary>
        /// Puts back the English system language so later tests keep their defaults.
        /// </summary>
        public override void Dispose()
        {
            Application.systemLanguage = SystemLanguage.English;
            base.Dispose();
        }
    }
}
