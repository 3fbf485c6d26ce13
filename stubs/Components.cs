// Stand-in for the Unity engine: transforms, a plain physics step, animation, audio and gizmos,
// in Unity's API shape. No renderer, no gravity, no push-back, no animation controller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public int childCount => children.Count;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class Camera : Behaviour
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct ContactPoint
    {
        public Collider thisCollider { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        internal Collision(GameObject other, Collider self, Vector3 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { thisCollider = self, normal = normal } };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum QueryTriggerInteraction
    {
        Collide,
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static BoxCollider[] Colliders() => Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();

        static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

        static bool Dynamic(Collider c)
        {
            var body = c.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        internal static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    var apart = Axes(a.transform.position - b.transform.position);
                    var reach = Axes((a.size + b.size) * 0.5f);
                    var overlap = apart.Select((d, k) => reach[k] - Math.Abs(d)).ToArray();
                    if (overlap.Min() <= 0 || !Dynamic(a) && !Dynamic(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    var axis = Array.IndexOf(overlap, overlap.Min());
                    var normal = new float[3];
                    normal[axis] = Math.Sign(apart[axis]);
                    var n = new Vector3(normal[0], normal[1], normal[2]);
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject, a, n));
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject, b, -n));
                }
            }
            touching = now;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Colliders().Where(c =>
            {
                var d = position - c.transform.position;
                var h = c.size * 0.5f;
                var inside = new Vector3(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y), Math.Clamp(d.z, -h.z, h.z));
                return (layerMask & 1 << c.gameObject.layer) != 0 && (d - inside).magnitude <= radius;
            }).ToArray<Collider>();
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        string state = "";

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float end = -1;

        public AudioClip clip { get; set; }
        public bool isPlaying => Time.time < end;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip) => end = Math.Max(end, Time.time + (clip ? clip.length : 0));
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    var t = Math.Clamp((time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time), 0, 1);
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Gizmos
    {
        public static readonly List<(Color color, Vector3 center, float radius)> drawn = new List<(Color, Vector3, float)>();

        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add((color, center, radius));
    }
}
