// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Analytics): not the engine; only the members this project calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene last asked for; null until LoadScene is called.</summary>
        public static string LastLoadedScene { get; internal set; }

        /// <summary>There are no scene files: remembers the name and destroys every root object not kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName)
        {
            LastLoadedScene = sceneName;
            foreach (var go in Engine._objects.Where(o => o.transform._parent is null && !o._keepOnLoad).ToArray())
                Object.Destroy(go);
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Nothing is sent anywhere: events are kept in Sent so that a run can print them.</summary>
    public static class AnalyticsEvent
    {
        public static List<(string Name, IDictionary<string, object> Data)> Sent { get; } = new List<(string Name, IDictionary<string, object> Data)>();

        public static void Custom(string customEventName, IDictionary<string, object> eventData = null) => Sent.Add((customEventName, eventData));

        /// <summary>Recorded as "level_complete" with the level under "level_index", as Unity's standard event.</summary>
        public static void LevelComplete(int levelIndex, IDictionary<string, object> eventData = null)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            data["level_index"] = levelIndex;
            Sent.Add(("level_complete", data));
        }
    }
}
