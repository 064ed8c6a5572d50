// Stand-in for the Unity engine: sprites, 2D physics components, UI components and events, as far
// as the scripts and the start use them. Nothing is drawn; the host prints what is shown.
using UnityEngine.Events;

namespace UnityEngine {
    /// <summary>
    /// A blank placeholder for the art, known by its name.
    /// </summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>
    /// Moves its object; colliders of any object report triggers (see Engine.Physics).
    /// </summary>
    public class Rigidbody2D : Component {
        public Vector2 position {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Behaviour { }

    /// <summary>
    /// A circle centred on its object.
    /// </summary>
    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class CanvasGroup : Behaviour {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// False while a CanvasGroup on this object or above it is not interactable.
        /// </summary>
        public bool IsInteractable() {
            for (Transform t = transform; t != null; t = t.parent) {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) {
                    return false;
                }
            }
            return true;
        }
    }
}

namespace TMPro {
    /// <summary>
    /// The scripts only import this namespace; an empty placeholder keeps it in the stand-in.
    /// </summary>
    public class TMP_Text { }
}
