// Plain stand-ins for Unity's UI, TextMeshPro and post-processing packages and for its scene
// manager: they hold the state the scripts set. The host fills SceneManager.buildList.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        public float weight;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Host-facing: the build list, each scene a name and what builds its objects.
        /// </summary>
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active;
        static int? pending;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pending = buildList.FindIndex(s => s.name == sceneName);
        }

        internal static void LoadPending()
        {
            if (pending != null)
            {
                Load(pending.Value);
            }
        }

        /// <summary>
        /// Host-facing: the old scene's objects go and the new scene's are built and woken at once.
        /// </summary>
        public static void Load(int index)
        {
            pending = null;
            Engine.Clear();
            active = new Scene { buildIndex = index, name = buildList[index].name };
            buildList[index].build();
            Engine.Live.ForEach(Engine.Wake);
        }
    }
}
