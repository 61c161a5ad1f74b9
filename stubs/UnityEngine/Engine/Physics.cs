// Stands in for the Unity engine: UnityEngine.Physics. Rays hit only a flat ground at y = 0 on the
// "Ground" layer; colliders meet as spheres from their bounds, and each new or ended contact calls
// OnTriggerEnter / OnTriggerExit on the scripts of both objects, disabled ones too as in Unity (checked once a
// frame by EngineHost.Step).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if ((layerMask & LayerMask.GetMask("Ground")) == 0 || d.y == 0f) return false;
            float t = -origin.y / d.y;
            if (t < 0f || t > maxDistance) return false;
            hitInfo.point = new Vector3(origin.x + d.x * t, 0f, origin.z + d.z * t);
            hitInfo.normal = Vector3.up;
            hitInfo.distance = t;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Live())
                if (Vector3.Distance(c.Center, position) <= c.Radius + radius) found.Add(c);
            return found.ToArray();
        }

        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineHost.objects)
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
            return list;
        }

        internal static void CheckTriggers()
        {
            List<Collider> live = Live();
            int n = live.Count;
            float[] x = new float[n], y = new float[n], z = new float[n], radii = new float[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 c = live[i].Center;
                x[i] = c.x;
                y[i] = c.y;
                z[i] = c.z;
                radii[i] = live[i].Radius;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Every overlapping pair is tested, whatever its isTrigger flags or Rigidbodies. Unity
            // sends trigger messages only when one of the two colliders is a trigger and one of
            // the objects has a Rigidbody.
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    float r = radii[i] + radii[j], dx = x[i] - x[j], dy = y[i] - y[j], dz = z[i] - z[j];
                    if (dx * dx + dy * dy + dz * dz > r * r) continue;
                    Collider a = live[i], b = live[j];
                    if (!a.transform.IsChildOf(b.transform) && !b.transform.IsChildOf(a.transform)) now.Add((a, b));
                }
            foreach ((Collider, Collider) p in now)
                if (!s_Contacts.Contains(p)) Tell(p, "OnTriggerEnter");
            foreach ((Collider, Collider) p in s_Contacts)
                if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Tell(p, "OnTriggerExit");
            s_Contacts = now;
        }

        /// <summary>
        /// Only enter and exit messages are sent. Unity also calls OnTriggerStay on every physics
        /// step while a contact lasts.
        /// </summary>
        static void Tell((Collider, Collider) p, string message)
        {
            Send(p.Item1, p.Item2, message);
            Send(p.Item2, p.Item1, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (self == null || other == null) return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) EngineHost.Call(mb, message, other);
            }
        }
    }
}
