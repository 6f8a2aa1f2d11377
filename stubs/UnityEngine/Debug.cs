// Stand-in for the Unity engine's UnityEngine.Debug, not the real thing: messages go to UnityHost.Logs.
namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) => UnityHost.Logs.Add("Log: " + message);

        public static void LogWarning(object message) => UnityHost.Logs.Add("Warning: " + message);

        public static void LogError(object message) => UnityHost.Logs.Add("Error: " + message);

        public static void LogError(object message, Object context) => LogError(message);

        /// <summary>Pauses the editor; a player goes on.</summary>
        public static void Break()
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
