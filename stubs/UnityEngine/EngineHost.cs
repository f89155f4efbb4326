// Stand-in for the Unity player: the host (example/) builds the scene and runs it frame by frame
// through this class. It is not part of Unity's API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Empties the scene and sets the data folder, as a fresh start of the app.</summary>
        public static void Reset(string dataPath)
        {
            roots.Clear();
            Resources.prefabs.Clear();
            ScreenCapture.pending.Clear();
            Time.frameCount = 0;
            Time.time = 0;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
        }

        /// <summary>Every object in the scene, active or not, parents before children.</summary>
        public static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject obj = stack.Pop();
                yield return obj;
                for (int i = obj.transform.childCount - 1; i >= 0; i--) stack.Push(obj.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// One frame with these fingers down: Awake and OnEnable for what has newly become active,
        /// Start before the first Update, then Update, due invokes and coroutines, LateUpdate, and
        /// the screenshots asked for, at the end of the frame.
        /// </summary>
        public static void Frame(params Touch[] touches)
        {
            Input.touches = touches;
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            Time.frameCount++;
            ForEach(b => b.Enable());
            ForEach(b =>
            {
                if (b.started) return;
                b.started = true;
                b.Send("Start");
            });
            ForEach(b => b.Send("Update"));
            ForEach(b => b.RunInvokesAndCoroutines());
            ForEach(b => b.Send("LateUpdate"));
            ScreenCapture.EndOfFrame();
        }

        private static void ForEach(Action<MonoBehaviour> step)
        {
            foreach (MonoBehaviour behaviour in All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy) step(behaviour);
            }
        }
    }
}
