// Stand-in for the Unity engine, not Unity itself: UI components, events, the event system that turns a
// host click into a raycast and a button press, scene loading and HTTP form posts.
using System.Net.Http;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>The host's click hits the clicked object, then its ancestors; the nearest button is pressed.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        private void OnEnable() => current = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // This stub ignores the pointer position in eventData and returns the host's clicked
            // object followed by each of its ancestors, unlike Unity, which asks the scene's
            // raycasters what lies under that position.
            for (Transform t = Input.click?.transform; t != null; t = t.parent)
                raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
        }

        private void Update()
        {
            if (current != this || !Input.GetMouseButtonDown(0)) return;
            for (Transform t = Input.click.transform; t != null; t = t.parent)
            {
                UI.Button button = t.GetComponent<UI.Button>();
                if (button == null || !button.enabled) continue;
                if (!button.interactable) return;
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
    }

    /// <summary>Scenes are the host's, registered by name; a load happens at the end of the frame.</summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Runtime.scenes.Count;
        public static Scene GetActiveScene() => new Scene { name = Runtime.scene };
        /// <summary>
        /// The mode is ignored in this stub, so an Additive load replaces the scene just as Single
        /// does, unlike Unity, which keeps the loaded scenes with Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Runtime.pendingScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone => task.IsCompleted;
    }

    /// <summary>Sends a real HTTP form post.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Sends time out after ten seconds here, unlike Unity's UnityWebRequest, whose timeout
        /// defaults to none.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private string url;
        private WWWForm form;
        private HttpResponseMessage response;
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => response != null && !response.IsSuccessStatusCode;

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, form = formData };

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        private async Task Send()
        {
            try
            {
                response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        public void Dispose() => response?.Dispose();
    }
}
