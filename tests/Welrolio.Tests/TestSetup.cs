using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The game keeps process-wide singletons and static data: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welrolio.Tests
{
    /// <summary>Gives each test a fresh scene and a save folder of its own.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected GameTest()
        {
            EngineHost.Reset();
            EngineHost.ThrowExceptions = true;
            SaveFolder = Path.Combine(Path.GetTempPath(), "welrolio-test-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = SaveFolder;
        }

        protected static Window_Bag Bag { get { return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag); } }
        protected static Window_Common Common { get { return WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common); } }

        /// <summary>Starts the game as the example does and runs it until the title window is open.</summary>
        protected static void StartTitle()
        {
            Host.RegisterStartPrefabs();
            Host.StartGame();
            Assert.True(EngineHost.RunUntil(() => UIRoot.Instance != null && Title != null, 600));
        }

        /// <summary>Starts the game and goes on from the title as a player who has seen the intro; runs until the mission is open.</summary>
        protected static void StartGame()
        {
            StartTitle();
            GameDataManager.SaveSetting("FirstAnim", "1");
            ContinueFromTitle();
        }

        /// <summary>Taps the title's start button, plays its animation to the end and waits for the mission.</summary>
        protected static void ContinueFromTitle()
        {
            Title.Btn_OpenMissionPanel();
            Title.m_StartAnim.AnimEnd();
            Assert.True(EngineHost.RunUntil(() => MissionManager.Instance.m_MissionNow != null, 600));
            EngineHost.RunSeconds(2);
        }

        protected static Window_Start Title { get { return WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start); } }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        }
    }
}
