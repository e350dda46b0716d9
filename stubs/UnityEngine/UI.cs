// Stand-in for the Unity engine's UI, events, event system and scene management:
// UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A click reaches it only while it is enabled and its object active (see Engine.Click).</summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        float fill;
        public Sprite sprite { get; set; }
        public Color32 color { get; set; } = new Color32(255, 255, 255, 255);
        public bool raycastTarget { get; set; } = true;
        /// <summary>Clamped to 0..1; the layouts' fill images start empty.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>Placeholder pictures have no pixel size, so there is nothing to resize to.</summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Slider : Behaviour
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
        /// <summary>The object under the pointer.</summary>
        public GameObject pointerEnter { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Progress rises to 0.9 over a few frames and waits there while allowSceneActivation is
        /// false; then the current scene is destroyed and the named one built.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}
