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
        public void StartLoadsDataAndOpensTheFirstMissionWithItsChat()
        {
            StartGame();

            Assert.NotNull(UIRoot.Instance);
            Assert.Null(WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start));
            Assert.True(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
            Assert.True(WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
            Assert.Equal(MissionName.MissionInlet, MissionManager.Instance.m_MissionNow.m_MissionName);
            Assert.True(MissionManager.Instance.m_MissionNow.gameObject.activeInHierarchy);
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            Assert.Equal(LanguageManager.Instance.GetText(GameDataManager.m_ChatParagraphDic["10001"].ChatIDS[0]), chat.m_ContentText.text);
            Assert.True(File.Exists(Path.Combine(SaveFolder, GameDataManager.settingStr)));
        }

        [Fact]
        public void GameWaitsForEveryBundleBeforeItStarts()
        {
            Host.RegisterStartPrefabs();
            Host.StartGame();

            Assert.True(AssetBundleManager.Instance.IsLoadAseetBundle);
            Assert.True(UIRoot.Instance == null);
            EngineHost.Frame();
            EngineHost.Frame();
            Assert.False(AssetBundleManager.Instance.IsLoadAseetBundle);
            Assert.True(UIRoot.Instance != null);
            Assert.NotNull(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "BagItem"));
            Assert.Null(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "NoSuchTable"));
        }

        [Fact]
        public void FirstRunSetsDefaultsAndALaterRunKeepsTheSavedSettings()
        {
            Application.systemLanguage = SystemLanguage.Japanese;
            StartGame();

            Assert.Equal(6, GameDataManager.Language);
            Assert.True(GameDataManager.IsOpenSound);
            Assert.True(GameDataManager.GetSetttingData("SaveInstallTime", false));
            Assert.Equal(9999999, GameDataManager.Gold);
            Assert.Equal((int)MissionName.MissionInlet, GameDataManager.LastMission);
            Assert.StartsWith("ja:", LanguageManager.Instance.GetText(((int)TextID.SettingTitle).ToString()));

            GameDataManager.IsOpenSound = false;
            GameDataManager.Gold = 12;
            EngineHost.Reset();
            Application.systemLanguage = SystemLanguage.English;
            StartGame();

            Assert.Equal(6, GameDataManager.Language);
            Assert.False(GameDataManager.IsOpenSound);
            Assert.Equal(12, GameDataManager.Gold);
        }

        public override void Dispose()
        {
            Application.systemLanguage = SystemLanguage.English;
            base.Dispose();
        }
    }
}
