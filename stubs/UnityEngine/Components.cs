// Stand-in for the Unity engine's built-in components and their services: Camera, 2D colliders and
// raycast, sprites, Animator with state machine behaviours, Animation, AudioSource (the speaker:
// Play and Stop write the clip's name) and RectTransformUtility. Art and clips are named
// placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One screen unit is one world unit; screen z is the distance in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Array.Find(Object.FindObjectsOfType<Camera>(), camera => camera.CompareTag("MainCamera"));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, position.z - transform.position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, position.z + transform.position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }
    }

    /// <summary>
    /// An axis-aligned box around the object's position plus offset; scale is ignored.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual Vector2 half => Vector2.zero;
        internal Vector2 min => (Vector2)transform.position + offset - half;
        internal Vector2 max => (Vector2)transform.position + offset + half;

        internal bool Holds(Vector2 point)
        {
            return point.x > min.x && point.x < max.x && point.y > min.y && point.y < max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half => size / 2;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest collider the segment enters, skipping layer 2 (Ignore Raycast) and colliders
        /// that hold the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            direction = direction.normalized;
            foreach (var collider in Player.Colliders())
            {
                if (collider.gameObject.layer == 2 || collider.Holds(origin))
                {
                    continue;
                }
                float enter = 0, leave = distance;
                var bounds = new[] { (origin.x, direction.x, collider.min.x, collider.max.x), (origin.y, direction.y, collider.min.y, collider.max.y) };
                foreach (var (from, step, low, high) in bounds)
                {
                    if (step == 0)
                    {
                        leave = from > low && from < high ? leave : -1;
                        continue;
                    }
                    float a = (low - from) / step, b = (high - from) / step;
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter <= leave)
                {
                    hit.collider = collider;
                    distance = enter;
                }
            }
            return hit;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Parameters are kept to be read back; SetTrigger enters the state of that name. Each frame
    /// the state machine behaviours the host attached get OnStateUpdate, with normalizedTime
    /// growing by one per second of game time in the state.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float stateTime;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var value) ? value : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime);

        public void SetTrigger(string name)
        {
            state = name;
            stateTime = 0;
            foreach (var behaviour in behaviours.ToArray())
            {
                behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        internal override void Advance()
        {
            if (state == null)
            {
                return;
            }
            stateTime += Time.deltaTime;
            foreach (var behaviour in behaviours.ToArray())
            {
                behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash => state?.GetHashCode() ?? 0;
        public float normalizedTime { get; }

        public bool IsName(string name) => state == name;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The speaker: Play writes "sound: clip" and Stop "sound stopped: clip" to the output.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("sound stopped: " + clip?.name);
        }
    }
}
