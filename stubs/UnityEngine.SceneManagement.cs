// Stand-in for Unity's scene manager: scenes are built in code by the builder that the start
// registers, and a scene asked for loads at the next frame, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Action<string> builder;
        internal static List<GameObject> objects = new List<GameObject>();
        static string active, pending;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        internal static void LoadPending()
        {
            if (pending != null)
            {
                objects.Clear();
                active = pending;
                pending = null;
                builder(active);
            }
        }
    }
}
