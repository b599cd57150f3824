// The engine's stand-in (not the engine itself): UI components that keep what is set on them, and
// the pointer events and click listeners through which the host's taps reach them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// A placeholder sprite has no pixel size, so the layout size stays.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public sealed class Button : Selectable
    {
        public SpriteState spriteState;
        public UnityEvent onClick = new UnityEvent();
    }

    public sealed class Toggle : Selectable
    {
        public bool isOn;
    }

    public sealed class Slider : Selectable
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Calls its listeners in order; one that throws is reported and the rest still run.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Host.Report("click listener", e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
