// A plain stand-in for the game engine's physics, which can't be had here: rays, and the trigger step of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled non-trigger box or mesh collider of an active object in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool found = false;
            foreach (Collider c in Solids()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Hit(c, origin, direction, out float d) && d <= distance && (!found || d < hitInfo.distance)) {
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>A ray for the character controller: every layer, but not the controller's own object.</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float distance, CharacterController self, out RaycastHit hitInfo) {
            GameObject own = self.gameObject;
            bool ownWasActive = own.active;
            own.active = false;
            try {
                return Raycast(origin, direction, out hitInfo, distance, ~0);
            }
            finally {
                own.active = ownWasActive;
            }
        }

        static List<Collider> Solids() {
            var list = new List<Collider>();
            foreach (GameObject go in Host.scene.ToArray()) {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) {
                    // Only box and mesh colliders can be hit. Unity rays also hit sphere, capsule
                    // and character-controller colliders.
                    if ((c is BoxCollider || c is MeshCollider) && !c.destroyed && ((Collider)c).enabled && !((Collider)c).isTrigger) list.Add((Collider)c);
                }
            }
            return list;
        }

        static bool Hit(Collider c, Vector3 origin, Vector3 dir, out float distance) {
            distance = float.PositiveInfinity;
            // The box stays axis-aligned: the transform moves its centre but does not turn or
            // scale its size, unlike Unity's box collider.
            if (c is BoxCollider box) {
                Bounds(box, out Vector3 min, out Vector3 max);
                float near = 0, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++) {
                    if (Math.Abs(dir[i]) < 1e-7f) {
                        if (origin[i] < min[i] || origin[i] > max[i]) return false;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
                if (inside || near > far) return false;
                distance = near;
                return true;
            }
            Mesh mesh = ((MeshCollider)c).sharedMesh;
            if (mesh == null) return false;
            Vector3[] v = mesh.vertices;
            int[] tri = mesh.triangles;
            for (int i = 0; i < v.Length; i++) v[i] = c.transform.TransformPoint(v[i]);
            for (int i = 0; i + 2 < tri.Length; i += 3) {
                if (HitTriangle(origin, dir, v[tri[i]], v[tri[i + 1]], v[tri[i + 2]], out float d) && d < distance) distance = d;
            }
            return distance < float.PositiveInfinity;
        }

        static bool HitTriangle(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c, out float distance) {
            distance = 0;
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 p = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, p);
            // Triangles are hit from either side, while Unity's queries skip mesh back faces by
            // default.
            if (Math.Abs(det) < 1e-9f) return false;
            Vector3 s = origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(dir, q) / det;
            if (w < 0 || u + w > 1) return false;
            distance = Vector3.Dot(e2, q) / det;
            return distance >= 0;
        }

        static void Bounds(Collider c, out Vector3 min, out Vector3 max) {
            Vector3 center, half;
            if (c is BoxCollider box) {
                center = c.transform.TransformPoint(box.center);
                half = box.size / 2;
            }
            else if (c is CharacterController cc) {
                center = c.transform.position;
                half = new Vector3(cc.radius, cc.height / 2, cc.radius);
            }
            else {
                Mesh mesh = ((MeshCollider)c).sharedMesh;
                Vector3[] v = mesh == null ? new Vector3[0] : mesh.vertices;
                min = max = v.Length > 0 ? c.transform.TransformPoint(v[0]) : c.transform.position;
                foreach (Vector3 p in v) {
                    Vector3 w = c.transform.TransformPoint(p);
                    for (int i = 0; i < 3; i++) { min[i] = Math.Min(min[i], w[i]); max[i] = Math.Max(max[i], w[i]); }
                }
                return;
            }
            min = center - half;
            max = center + half;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>OnTriggerEnter on the first frame a trigger overlaps a controller or a body, OnTriggerStay on each.</summary>
        internal static void Step() {
            var triggers = new List<Collider>();
            var bodies = new List<Collider>();
            foreach (GameObject go in Host.scene.ToArray()) {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) {
                    if (!(c is Collider col) || c.destroyed || !col.enabled) continue;
                    if (col.isTrigger) triggers.Add(col);
                    else if (col is CharacterController || go.GetComponent<Rigidbody>() != null) bodies.Add(col);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in triggers) {
                Bounds(t, out Vector3 tmin, out Vector3 tmax);
                foreach (Collider b in bodies) {
                    if (b.gameObject == t.gameObject) continue;
                    Bounds(b, out Vector3 bmin, out Vector3 bmax);
                    if (tmin.x > bmax.x || bmin.x > tmax.x || tmin.y > bmax.y || bmin.y > tmax.y || tmin.z > bmax.z || bmin.z > tmax.z) continue;
                    now.Add((t, b));
                }
            }
            // No OnTriggerExit is ever sent when a pair stops overlapping, unlike Unity. A trigger
            // with its own Rigidbody never fires against a static collider here, although Unity
            // would fire it.
            foreach (var pair in now) {
                if (!touching.Contains(pair)) {
                    pair.Item1.SendMessage("OnTriggerEnter", pair.Item2);
                    pair.Item2.SendMessage("OnTriggerEnter", pair.Item1);
                }
                pair.Item1.SendMessage("OnTriggerStay", pair.Item2);
                pair.Item2.SendMessage("OnTriggerStay", pair.Item1);
            }
            touching = now;
        }

        internal static void Reset() { touching.Clear(); }
    }
}
