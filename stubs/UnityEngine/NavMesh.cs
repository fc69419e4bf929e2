// Stand-in for Unity's UnityEngine navigation (Unity 4 to 5.4 names, namespace UnityEngine): the whole world is
// walkable in straight lines. NavMeshAgent moves its transform toward its destination at its speed each frame, on the
// floor its unit stands on (a destination above or below is taken on that floor, as an agent keeps to its nav mesh).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] cornerList = new Vector3[0];
        public Vector3[] corners { get { return (Vector3[])cornerList.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        static readonly List<string> layers = new List<string> { "Default", "Not Walkable", "Jump" };

        // Layer names get stable small numbers in order of first use (Unity's built-in three first).
        public static int GetNavMeshLayerFromName(string layerName)
        {
            int i = layers.IndexOf(layerName);
            if (i >= 0) return i;
            if (layers.Count >= 32) return -1;
            layers.Add(layerName);
            return layers.Count - 1;
        }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, mask = 1, hit = true };
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
            return false;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.cornerList = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool pathSet, stopped;

        public float speed { get; set; } = 3.5f;
        public float height { get; set; } = 2f;
        public int avoidancePriority { get; set; } = 50;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int walkableMask { get; set; } = -1;
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return pathSet ? dest : transform.position; }
            set { SetDestination(value); }
        }
        // As in Unity 4 (Stop() drops the path): a new destination moves a stopped agent again.
        public bool SetDestination(Vector3 target) { dest = new Vector3(target.x, transform.position.y, target.z); pathSet = true; stopped = false; return true; }
        public float remainingDistance { get { return pathSet ? Vector3.Distance(transform.position, dest) : 0f; } }
        public NavMeshPath path
        {
            get { NavMeshPath p = new NavMeshPath(); if (pathSet) NavMesh.CalculatePath(transform.position, dest, walkableMask, p); return p; }
            set { if (value != null && value.cornerList.Length > 0) SetDestination(value.cornerList[value.cornerList.Length - 1]); }
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, walkableMask, path); }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, walkableMask); }
        public void ResetPath() { pathSet = false; velocity = Vector3.zero; }
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { stopped = false; }
        public void Move(Vector3 offset) { transform.position += offset; }

        void Update()
        {
            if (!pathSet || stopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 to = dest - pos;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= Mathf.Max(step, 1e-4f))
            {
                if (updatePosition) transform.position = dest;
                velocity = Vector3.zero;
                return;
            }
            Vector3 move = to.normalized * step;
            velocity = move / Mathf.Max(Time.deltaTime, 1e-6f);
            if (updatePosition) transform.position = pos + move;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float height { get; set; } = 1f;
        public Vector3 center { get; set; }
    }
}
