// A plain stand-in for the game engine's meshes, rendering, audio, camera and collider components, which can't be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Mesh : Object {
        Vector3[] vertexArray = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        Vector2[] uvArray = new Vector2[0];
        int[] triangleArray = new int[0];

        public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }

        /// <summary>Each vertex's normal is the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals() {
            Vector3[] sum = new Vector3[vertexArray.Length];
            for (int i = 0; i + 2 < triangleArray.Length; i += 3) {
                int a = triangleArray[i], b = triangleArray[i + 1], c = triangleArray[i + 2];
                Vector3 n = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
                sum[a] += n;
                sum[b] += n;
                sum[c] += n;
            }
            for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
            normalArray = sum;
        }

        public void Clear() {
            vertexArray = new Vector3[0];
            normalArray = new Vector3[0];
            uvArray = new Vector2[0];
            triangleArray = new int[0];
        }
    }

    public class MeshFilter : Component {
        /// <summary>
        /// mesh is a plain field in this stub, while Unity's MeshFilter.mesh getter gives the
        /// filter its own copy of a shared mesh.
        /// </summary>
        public Mesh mesh;
    }

    public class Renderer : Component {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        /// <summary>
        /// material is a plain field here; in Unity, reading Renderer.material gives the renderer
        /// its own instance of the material.
        /// </summary>
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object {
        public Texture mainTexture;

        public Material() { }

        public Material(Material source) {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    public class TextAsset : Object {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        /// <summary>Plays nothing: the stand-in has no audio.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>An orthographic camera looking along its forward axis.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera mainCamera {
            get {
                foreach (GameObject go in Host.scene) {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera" && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ViewportPointToRay(Vector3 position) {
            Vector3 local = new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, 0);
            return new Ray(transform.TransformPoint(local), transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Collider : Component {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider {
        public Mesh sharedMesh;
    }

    /// <summary>A box of radius by half height around its position, moved by Move.</summary>
    public class CharacterController : Collider {
        public float radius = 0.5f;
        public float height = 2;
        [NonSerialized] bool grounded;

        public bool isGrounded { get { return grounded; } }

        /// <summary>
        /// Unlike Unity, which sweeps a capsule and returns CollisionFlags, this stub returns
        /// nothing and casts from the position along x and then along y, cutting each axis short at
        /// the first hit.
        /// </summary>
        public void Move(Vector3 motion) {
            var hits = new List<RaycastHit>();
            Vector3 p = transform.position;
            float halfHeight = height / 2;
            if (motion.x != 0) {
                float dir = Math.Sign(motion.x);
                if (Physics.Cast(p, Vector3.right * dir, radius + Math.Abs(motion.x), this, out RaycastHit hit)) {
                    motion.x = dir * Math.Max(0, Math.Min(Math.Abs(motion.x), hit.distance - radius));
                    hits.Add(hit);
                }
            }
            p.x += motion.x;
            p.z += motion.z;
            grounded = false;
            if (motion.y <= 0) {
                if (Physics.Cast(p, Vector3.down, halfHeight - motion.y, this, out RaycastHit hit)) {
                    motion.y = hit.point.y + halfHeight - p.y;
                    grounded = true;
                    hits.Add(hit);
                }
            }
            else if (Physics.Cast(p, Vector3.up, halfHeight + motion.y, this, out RaycastHit hit)) {
                motion.y = Math.Max(0, hit.distance - halfHeight);
                hits.Add(hit);
            }
            p.y += motion.y;
            transform.position = p;
            foreach (RaycastHit hit in hits) {
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(hit.collider));
            }
        }
    }

    public class Rigidbody : Component {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class ControllerColliderHit {
        public readonly Collider collider;

        internal ControllerColliderHit(Collider collider) { this.collider = collider; }

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
