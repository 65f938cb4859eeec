// Starts the game as Unity would and runs its frames: `dotnet run --project example [seconds]`.
using System.Globalization;
using UnityEngine;
using Welrolio;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 15f;
            Debug.Log("[Host] save folder: " + Application.persistentDataPath);
            Host.RegisterStartPrefabs();
            Host.StartGame();
            EngineHost.RunSeconds(seconds);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            Window_Chat chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            Debug.Log("[Host] after " + seconds + "s: mission " + (mission == null ? "none" : mission.m_MissionName.ToString())
                      + ", chat '" + (chat == null ? string.Empty : chat.m_ContentText.text) + "', gold " + GameDataManager.Gold);
            return mission == null ? 1 : 0;
        }
    }
}
