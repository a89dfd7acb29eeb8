// Stand-in for UnityEngine.UI (Image, Text, Button) and for the UI extension's HorizontalScrollSnap
// as this project uses it.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;

        // Held to 0..1
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : Behaviour
    {
        public bool snappingStarted;
        public int CurrentPage;

        // When snapping is armed, goes back to the first page and disarms it
        public void OnPlayButton()
        {
            if (!snappingStarted) return;
            CurrentPage = 0;
            snappingStarted = false;
        }
    }
}
