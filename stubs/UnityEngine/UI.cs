// Stand-in for the Unity engine's UI, TextMesh Pro and scene loading, as far as the game's scripts use them.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set { shown = value; Player.Show($"{gameObject.name} sprite: {value?.name}"); }
        }
    }

    public class Slider : Component
    {
        float shown;

        public float value
        {
            get => shown;
            set { shown = value; Player.Show($"{gameObject.name} value: {value}"); }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        string shown;

        public string text
        {
            get => shown;
            set { shown = value; Player.Show($"{gameObject.name} text: {value}"); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Removes the current scene's objects and builds the scene at that index of Player.scenes.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in GameObject.scene.ToArray()) if (g.transform.parent == null) Object.Destroy(g);
            Player.scenes[sceneBuildIndex]();
        }
    }
}
