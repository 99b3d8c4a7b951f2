// A plain stand-in for Unity's UI and TextMesh Pro, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new();

        // A click does nothing while the button is not interactable.
        public void Click()
        {
            if (interactable)
            {
                onClick.ForEach(listener => listener());
            }
        }

        public class ButtonClickedEvent : List<Action>
        {
            public void AddListener(Action listener) => Add(listener);
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
