// Stand-in for the Unity engine, not the engine itself: math, time, input, saved values, a camera that looks
// straight down, box colliders and agents that walk straight to their destination. No path finding.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Kept for the run of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Input
    {
        internal static bool clicked;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
    }

    /// <summary>Looks straight down: screen point (x, y, z) is the world point (camera x + x, camera y - z, camera z + y).</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = ScreenToWorldPoint(position) };

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var camera = transform.position;
            return new Vector3(camera.x + position.x, camera.y - position.z, camera.z + position.y);
        }
    }

    public struct Ray
    {
        internal Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>Hits the collider under the ray's point whose top is highest.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var top = Engine.Active.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Covers(ray.origin)).OrderByDescending(c => c.Top).FirstOrDefault();
            hitInfo = new RaycastHit { transform = top?.transform };
            return top != null;
        }
    }

    /// <summary>A box of a set size around its object's position.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        Vector3 At => transform.position;
        internal float Top => At.y + size.y / 2;

        internal bool Covers(Vector3 point) => Math.Abs(point.x - At.x) * 2 <= size.x && Math.Abs(point.z - At.z) * 2 <= size.z;

        internal bool Overlaps(Collider other) =>
            Math.Abs(At.x - other.At.x) * 2 < size.x + other.size.x &&
            Math.Abs(At.y - other.At.y) * 2 < size.y + other.size.y &&
            Math.Abs(At.z - other.At.z) * 2 < size.z + other.size.z;

        internal void Enter(Collider other)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                behaviour.Send("OnTriggerEnter", other);
        }
    }

    /// <summary>Moves its object straight toward the destination over the ground, by speed each second.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        internal void Move(float deltaTime)
        {
            if (destination == null)
                return;
            var from = transform.position;
            var to = new Vector3(destination.Value.x, from.y, destination.Value.z);
            float left = Vector3.Distance(from, to), step = speed * deltaTime;
            transform.position = left <= step ? to : new Vector3(from.x + (to.x - from.x) * step / left, from.y, from.z + (to.z - from.z) * step / left);
        }
    }
}
