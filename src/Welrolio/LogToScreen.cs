/*
 * Shows an in-game console. HandleLog appends each message it receives to a list, and OnGUI draws
 * that list each frame in a window across the top quarter of the screen. The toolbar clears the
 * list, hides the window, or toggles collapsing of consecutive identical messages. A hidden window
 * comes back on its own when an error or exception arrives.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Welrolio
{
    public class LogToScreen : MonoBehaviour
    {
        private struct Log
        {
            public string message;
            public string stackTrace;
            public LogType type;
        }

        /// <summary>
        /// Covers all five LogType values, so the colour lookup in DrawLogsList always finds an
        /// entry.
        /// </summary>
        private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>()
        {
            { LogType.Assert, Color.white },
            { LogType.Error, Color.red },
            { LogType.Exception, Color.red },
            { LogType.Log, Color.white },
            { LogType.Warning, Color.yellow }
        };

        /// <summary>
        /// Static, so the rectangle is shared across instances; Awake recomputes it from the
        /// current screen size.
        /// </summary>
        private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
        private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
        private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
        private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

        private List<Log> logs = new List<Log>();
        private Vector2 scrollPosition;
        private bool collapse;
        public bool m_DrawWindow = true;

        void Awake()
        {
            // From here on, HandleLog receives each message that Unity logs.
            Application.RegisterLogCallback(HandleLog);
            windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= HandleLog;
        }

        private void OnGUI()
        {
            // Enlarges fonts, scrollbars and toggle width on the shared GUI skin before the window
            // is laid out.
            GUI.skin.label.fontSize = 30;
            GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;
            GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50;
            GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
            GUI.skin.toggle.fixedWidth = 200;
            // GUILayout.Window returns the rectangle after layout, and it is stored for the next
            // frame.
            if (m_DrawWindow)
                windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }

        private void DrawConsoleWindow(int windowID)
        {
            DrawLogsList();
            DrawToolbar();
        }
        private void DrawLogsList()
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            for (var i = 0; i < logs.Count; i++)
            {
                var log = logs[i];

                // Collapse hides a message only when it equals the one directly before it, so A,
                // A, B, A shows as A, B, A.
                if (collapse && i > 0)
                {
                    string previousMessage = logs[i - 1].message;
                    if (log.message == previousMessage)
                        continue;
                }
                // The colour is set on the shared label style before each entry, so each label
                // gets the colour of its own type.
                GUI.skin.label.normal.textColor = logTypeColors[log.type];
                // Only Error entries show their stack trace; exceptions and asserts show the
                // message alone.
                if (log.type == LogType.Error)
                    GUILayout.Label(log.message + "\n" + log.stackTrace);
                else
                    GUILayout.Label(log.message);
            }

            GUILayout.EndScrollView();
        }
        private void DrawToolbar()
        {
            GUILayout.BeginHorizontal();

            if (GUILayout.Button(clearLabel))
            {
                logs.Clear();
            }
            if (GUILayout.Button(closeLabel))
            {
                // Closing only hides the window; logs keep being collected.
                m_DrawWindow = false;
            }
            collapse = GUILayout.Toggle(collapse, collapseLabel);
            GUILayout.EndHorizontal();
        }
        private void HandleLog(string message, string stackTrace, LogType type)
        {
            // While the window is hidden, an Error or Exception turns it back on, and other types
            // leave it hidden.
            if (!m_DrawWindow)
                m_DrawWindow = (type == LogType.Error || type == LogType.Exception);
            logs.Add(new Log
            {
                message = message,
                stackTrace = stackTrace,
                type = type
            });
        }
    }

}
