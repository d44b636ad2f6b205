// Stand-in for the Unity engine, not the engine itself: the player loop and scene loading. Engine is the
// host's side, which the start and the tests call in Unity's place; Application is what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static (string name, Action build)[] scenes;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> dying = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static AsyncOperation loading;

        public static string SceneName { get; private set; }
        /// <summary>Every object of the running scene, active or not.</summary>
        public static List<GameObject> Objects => scene.ToList();
        internal static List<GameObject> Active => scene.Where(g => g.activeSelf).ToList();

        /// <summary>Registers the scenes in build order, each a name and the code that builds it, and loads the first.</summary>
        public static void Start(params (string name, Action build)[] buildOrder)
        {
            scenes = buildOrder;
            Load(0);
        }

        /// <summary>Takes the object out of the scene, so that it is only handed to Instantiate.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            scene.Remove(obj);
            return obj;
        }

        /// <summary>A left mouse click at a screen point during the next frame.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.clicked = true;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var objects = Active;
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var b in behaviours.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in behaviours.Where(b => b.enabled))
                b.Send("Update");
            Input.clicked = false;
            foreach (var agent in objects.SelectMany(g => g.components.OfType<NavMeshAgent>()))
                agent.Move(deltaTime);
            Contacts();
            foreach (var routine in coroutines.ToList())
                if (!Try(routine.MoveNext))
                    coroutines.Remove(routine);
            foreach (var obj in dying)
            {
                scene.Remove(obj);
                obj.destroyed = true;
            }
            dying.Clear();
            if (loading != null && (loading.progress = Math.Min(1, loading.progress + .25f)) == 1)
            {
                loading.isDone = true;
                Load(loading.scene);
            }
        }

        /// <summary>Calls OnTriggerEnter on both objects of each pair of colliders that began to overlap.</summary>
        static void Contacts()
        {
            var colliders = Active.SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].Overlaps(colliders[j]))
                        continue;
                    now.Add(pair);
                    if (touching.Contains(pair))
                        continue;
                    colliders[i].Enter(colliders[j]);
                    colliders[j].Enter(colliders[i]);
                }
            touching = now;
        }

        internal static int Index(string name) => Array.FindIndex(scenes, s => s.name == name);

        static void Load(int index)
        {
            scene = new List<GameObject>();
            coroutines.Clear();
            dying.Clear();
            touching.Clear();
            loading = null;
            SceneName = scenes[index].name;
            scenes[index].build();
        }

        /// <summary>As in Unity, an exception thrown by a script is written to standard error and the loop goes on.</summary>
        internal static bool Try(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
                return false;
            }
        }
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.loading = new AsyncOperation(index) { progress = 1 };

        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.loading = new AsyncOperation(Engine.Index(levelName));
    }

    /// <summary>A scene load whose progress rises over a few frames before the scene is replaced.</summary>
    public class AsyncOperation
    {
        internal readonly int scene;

        internal AsyncOperation(int scene)
        {
            this.scene = scene;
        }

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
