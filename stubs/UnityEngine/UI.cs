// Stand-in for Unity's UI, event system and editor namespaces (not rebuilt): only the members
// that the game and its host call; the namespaces that the game only names are empty.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> _calls = new List<Action>();
        public void AddListener(Action call) => _calls.Add(call);
        public void Invoke() => _calls.ForEach(c => c());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        // A press reaches the button only while it and every canvas group above it take input.
        public void OnPointerClick(PointerEventData eventData)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && (!g.interactable || !g.blocksRaycasts)) return;
            if (interactable) onClick.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement { }
namespace UnityEditor { }
namespace UnityEditorInternal { }
namespace UnityEditor.SceneManagement { }
namespace UnityEditor.Compilation { }
