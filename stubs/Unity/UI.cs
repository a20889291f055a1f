// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the widgets and pointer
// events the game's scripts use, written from how they use them. Not Unity's code.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>A widget whose value, when it changes, calls what the scene wired to it.</summary>
    public class Selectable : Behaviour
    {
        public Action onValueChanged;
    }

    public class Slider : Selectable
    {
        float v;
        public float value
        {
            get => v;
            set { if (v != value) { v = value; onValueChanged?.Invoke(); } }
        }
    }

    public class Toggle : Selectable
    {
        bool on = true;
        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged?.Invoke(); } }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
