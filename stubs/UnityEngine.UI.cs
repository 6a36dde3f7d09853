// Stand-in for the Unity engine: UnityEvent, the UI components, the event system (no UI hit test) and
// TextMesh Pro's text, as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal UnityEvent Copy(Func<UnityAction, UnityAction> map) {
            UnityEvent e = (UnityEvent) Activator.CreateInstance(GetType());
            e.listeners = listeners.ConvertAll(a => map(a));
            return e;
        }
    }
}

namespace UnityEngine {
    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }
    public class Image : Graphic {
        public Sprite sprite;
        /// <summary>
        /// A plain field: values outside 0 to 1 stay as given, where Unity's setter clamps them.
        /// </summary>
        public float fillAmount = 1;
    }
    public class Text : Graphic {
        public string text = "";
    }

    public struct SpriteState {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Button : Behaviour {
        public bool interactable = true;
        public SpriteState spriteState;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        /// <summary>There is no UI hit test here: nothing is ever under the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }
    public class PointerEventData {
        public Vector2 position;
        /// <summary>
        /// The event system argument is dropped, where Unity's constructor keeps it in the event
        /// data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }
    public struct RaycastResult {
        public GameObject gameObject;
    }
}

namespace TMPro {
    public class TMP_FontAsset : UnityEngine.Object { }
    public class TextMeshPro : UnityEngine.Component {
        public string text = "";
        public TMP_FontAsset font;
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
