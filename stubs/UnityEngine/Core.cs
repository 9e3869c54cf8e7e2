// Stand-in for the Unity engine, not Unity itself: time, logging, application and device facts, input,
// JSON, placeholder sprites, a blank screenshot and sound sources that record instead of playing.
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Host.FrameTime;
        public static float time => Runtime.time;
        public static float timeSinceLevelLoad => Runtime.time - Runtime.levelStart;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Application.Report(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogError(object message) => Application.Report(message?.ToString() ?? "Null", Environment.StackTrace, LogType.Error);
        public static void LogException(Exception exception) => Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
    }

    public enum RuntimePlatform { LinuxPlayer = 13 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
    public enum SystemLanguage { English = 10 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void ClearLogHandlers() => logMessageReceived = null;

        internal static void Report(string message, string stackTrace, LogType type)
        {
            Host.Log(message, type);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }

        /// <summary>From the PERSISTENT_DATA_PATH environment variable, else the engine's folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity reads no environment variable for this path; only this stub lets
                // PERSISTENT_DATA_PATH move it.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName => Runtime.scene;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        public static void Quit()
        {
            // Unity closes the player on Quit, whereas this stub only prints a line and sets a
            // flag.
            Host.Output.WriteLine("[quit]");
            Runtime.quit = true;
        }

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Host.Output.WriteLine("[open url] " + url);

        /// <summary>
        /// These are fixed values, unlike Unity, which takes them from the build's player settings
        /// and, for platform and systemLanguage, from the running device.
        /// </summary>
        public static string version => "1.0";
        public static string identifier => "com.cardbattle.game";
        public static string productName => "CardBattle";
        public static string companyName => "CardBattle";
        public static string unityVersion => "stand-in";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static ApplicationInstallMode installMode => ApplicationInstallMode.DeveloperBuild;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name stands in for the device identifier here, where Unity gives an
        /// identifier of its own for the device; graphics memory and processor frequency are fixed
        /// at 0, unlike Unity's measured values.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => RuntimeInformation.OSDescription;
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string graphicsDeviceName => "none";
        public static int graphicsMemorySize => 0;
        public static int maxTextureSize => 16384;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static OperatingSystemFamily operatingSystemFamily =>
            OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Other;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 0;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    /// <summary>The screen size comes from the DISPLAY_SIZE environment variable (such as 1080x1920), by default a portrait phone.</summary>
    public class Display
    {
        public int systemWidth = 1080, systemHeight = 1920;

        public static Display main
        {
            get
            {
                var display = new Display();
                string[] size = (Environment.GetEnvironmentVariable("DISPLAY_SIZE") ?? "").Split('x');
                if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h) && w > 0 && h > 0)
                {
                    display.systemWidth = w;
                    display.systemHeight = h;
                }
                return display;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this does not pass over a disabled Camera component: a tagged, active
        /// object whose camera is disabled still counts.
        /// </summary>
        public static Camera main => Runtime.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null)?.GetComponent<Camera>();
    }

    public static class Input
    {
        internal static GameObject click;

        /// <summary>
        /// Only the left button can read as pressed here, and only while a click is staged; Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click != null;

        public static Vector3 mousePosition => click == null ? Vector3.zero
            : click.transform.position + new Vector3(Display.main.systemWidth / 2f, Display.main.systemHeight / 2f, 0);
    }

    /// <summary>Public and [SerializeField] fields of plain values; malformed text throws ArgumentException.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var buffer = new MemoryStream();
            using (var writer = new Utf8JsonWriter(buffer))
            {
                writer.WriteStartObject();
                // Fields of any other type, such as nested objects, arrays and lists, are left out
                // without a word, where Unity also writes serializable nested classes and lists.
                foreach (FieldInfo f in Serializer.Fields(obj.GetType()))
                {
                    object v = f.GetValue(obj);
                    switch (v)
                    {
                        case bool b: writer.WriteBoolean(f.Name, b); break;
                        case string s: writer.WriteString(f.Name, s); break;
                        case float x: writer.WriteNumber(f.Name, x); break;
                        case double d: writer.WriteNumber(f.Name, d); break;
                        case Enum e: writer.WriteNumber(f.Name, Convert.ToInt64(e)); break;
                        case IConvertible n: writer.WriteNumber(f.Name, Convert.ToInt64(n)); break;
                    }
                }
                writer.WriteEndObject();
            }
            return Encoding.UTF8.GetString(buffer.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            try
            {
                using JsonDocument document = JsonDocument.Parse(json);
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                var result = (T)Activator.CreateInstance(typeof(T), true);
                foreach (FieldInfo f in Serializer.Fields(typeof(T)))
                {
                    if (!document.RootElement.TryGetProperty(f.Name, out JsonElement e)) continue;
                    Type t = f.FieldType;
                    object value = t == typeof(bool) ? e.GetBoolean()
                        : t == typeof(string) ? e.GetString()
                        : t == typeof(float) ? e.GetSingle()
                        : t == typeof(double) ? e.GetDouble()
                        : t.IsEnum ? Enum.ToObject(t, e.GetInt64())
                        : Convert.ChangeType(e.GetInt64(), t);
                    f.SetValue(result, value);
                }
                return result;
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is OverflowException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    /// <summary>A named, blank placeholder: there is no art here.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A real PNG of the (blank, black) picture.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(width));
            header.Write(BigEndian(height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zlib.Write(row);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian((int)~crc));
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Display.main.systemWidth, Display.main.systemHeight);
    }

    /// <summary>Makes no sound: it records that it plays, for length seconds (0: until stopped).</summary>
    public class AudioSource : Behaviour
    {
        public float length;
        private float startedAt = -1;
        public int timesPlayed;

        public void Play()
        {
            startedAt = Time.time;
            timesPlayed++;
        }

        public void Stop() => startedAt = -1;

        public bool isPlaying => startedAt >= 0 && (length <= 0 || Time.time - startedAt < length);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always done at once, where Unity's operations, such as scene loads, finish over
        /// later frames.
        /// </summary>
        public virtual bool isDone => true;
    }
}
