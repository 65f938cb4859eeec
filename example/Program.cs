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
            // The first argument sets how many seconds to run and is parsed with the invariant
            // culture, so "2.5" means two and a half in any locale; with no argument the run lasts
            // 15 seconds.
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 15f;
            Debug.Log("[Host] save folder: " + Application.persistentDataPath);
            // Registration comes before StartGame so the blank prefabs are already in the bundles
            // when the start path looks them up.
            Host.RegisterStartPrefabs();
            Host.StartGame();
            EngineHost.RunSeconds(seconds);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            Window_Start title = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            Debug.Log("[Host] after " + seconds + "s: title window " + (title == null ? "closed" : "open")
                      + ", mission " + (mission == null ? "none" : mission.m_MissionName.ToString()) + ", gold " + GameDataManager.Gold);
            // Exit code 1 only when the title window is closed and no mission is running; an open
            // title or a current mission gives 0.
            return title == null && mission == null ? 1 : 0;
        }
    }
}
