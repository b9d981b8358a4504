// Stands in for the Unity engine's UI, scene loading and events, which are not rebuilt: the members
// that the scripts, the host in example/ and the tests use.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Sprite : Object { }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A pointer event on the button (a click, or a press or release of a held one):
        /// nothing happens while the button is hidden or not interactable.</summary>
        public void Press(Action handler)
        {
            if (gameObject.activeInHierarchy && interactable) handler();
        }
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load happens at the end of the frame, through the setup the host registered.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(s => s.index == sceneBuildIndex);

        public static void LoadScene(string sceneName) => Engine.RequestLoad(s => s.name == sceneName);
    }
}
