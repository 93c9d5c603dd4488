// Stand-in for the Unity engine's services: Time, Input, Screen, Debug, Application, PlayerPrefs (a file
// under persistentDataPath), Resources (text files beside the program), SceneManager, Social (a local user
// that signs in), ScreenCapture (writes an empty placeholder: no renderer), AndroidJavaClass (calls reach
// the plugin stand-ins in stubs/), and the attributes and enums scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A constant here, so it cannot be changed, unlike Unity's settable fixedDeltaTime, whose
        /// default is also 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        internal static double scaledTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            scaledTime += deltaTime;
            frameCount++;
        }
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode? keyUp;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button (0) is ever reported down; Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1080 by 1920, unlike Unity, which reports the current
        /// display or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.log.Add(message.ToString()); }

        public static void LogError(object message) { Engine.log.Add("[error] " + message); }

        public static void LogException(Exception exception)
        {
            Engine.errors.Add(exception);
            LogError(exception);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string english = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            Debug.Log("[app] quit");
            Engine.quitRequested = true;
        }

        /// <summary>
        /// Only logs the address; Unity opens it in the device's browser or matching handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[app] open " + url); }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            // The whole table is rewritten to disk on every set, unlike Unity, which writes
            // preferences on PlayerPrefs.Save or at quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Resources
    {
        /// <summary>A text file under Resources/ beside the program, named without its extension; null when missing.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Social
    {
        static LocalUser user;

        public static SocialPlatforms.ILocalUser localUser { get { return user ?? (user = new LocalUser()); } }

        public static void ShowLeaderboardUI() { Debug.Log("[social] leaderboard shown"); }

        public static void ShowAchievementsUI() { Debug.Log("[social] achievements shown"); }

        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[social] signed in");
                callback(true);
            }
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
            Debug.Log("[screen] captured " + path);
        }
    }

    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
        }

        /// <summary>
        /// The method is found by name alone, so an overloaded name throws AmbiguousMatchException,
        /// whereas Unity picks the Java method by the arguments' signature.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) { type.GetMethod(methodName).Invoke(null, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)type.GetMethod(methodName).Invoke(null, args); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public enum KeyCode { None, Escape }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene is rebuilt at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

        public static Scene GetActiveScene() { return activeScene; }

        internal static void RaiseLoaded() { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }
    }
}
