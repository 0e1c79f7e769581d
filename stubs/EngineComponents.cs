// Stand-in for the Unity engine (UnityEngine): colliders and overlap tests, camera, sprites, particles, audio, canvas groups.
using System;

namespace UnityEngine
{
    // A box of the given size around the object's world position (plus offset).
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Every collider here is an axis-aligned box that ignores rotation and scale, 0.9 by 0.9
        /// by default, while in Unity Collider2D is the base of shaped colliders such as
        /// BoxCollider2D and CircleCollider2D.
        /// </summary>
        public Vector2 size = new Vector2(0.9f, 0.9f);
        public Vector2 offset;

        internal bool Contains(Vector2 point)
        {
            Vector3 at = transform.position;
            return Math.Abs(point.x - (at.x + offset.x)) <= size.x / 2f && Math.Abs(point.y - (at.y + offset.y)) <= size.y / 2f;
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;

        // The nearest (smallest z) enabled collider containing the point; on equal z the later one in the scene wins.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers, float minDepth = float.NegativeInfinity,
            float maxDepth = float.PositiveInfinity)
        {
            Collider2D best = null;
            float bestZ = 0f;
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                float z = go.transform.position.z;
                if (z < minDepth || z > maxDepth)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.enabled && !collider.destroyed && collider.Contains(point)
                        && (best == null || z <= bestZ))
                    {
                        best = collider;
                        bestZ = z;
                    }
                }
            }
            return best;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.LiveObjects())
                {
                    if (go.CompareTag("MainCamera"))
                    {
                        foreach (Component c in go.components)
                        {
                            if (c is Camera camera && camera.enabled && !camera.destroyed)
                            {
                                return camera;
                            }
                        }
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Screen coordinates pass straight through as world x and y and only z is shifted by
            // the camera's z, unlike Unity, which maps the point through the camera's position and
            // projection.
            return new Vector3(position.x, position.y, position.z + transform.position.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite()
        {
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool enabledBefore;

        public bool isPlaying => playing;

        public void Play()
        {
            // No sound is played and isPlaying stays true until Stop, while in Unity it turns
            // false once a non-looping clip ends.
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void EngineEnable()
        {
            if (!enabledBefore)
            {
                enabledBefore = true;
                if (playOnAwake)
                {
                    Play();
                }
            }
        }
    }

    // A particle system is only a clock here: it is alive while playing and (looping or younger than its duration).
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] private bool playing;
        [NonSerialized] private float elapsed;

        public bool isPlaying => playing;

        public float time
        {
            get { return elapsed; }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && go != null ? go.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.playing || (!ps.loop && ps.elapsed >= ps.duration))
                {
                    ps.elapsed = 0f;
                }
                ps.playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
            }
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.elapsed = (restart ? 0f : ps.elapsed) + t;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.playing && (ps.loop || ps.elapsed < ps.duration))
                {
                    return true;
                }
            }
            return false;
        }

        internal override void EngineAwake()
        {
            if (playOnAwake)
            {
                Play(false);
            }
        }

        internal void Tick(float deltaTime)
        {
            if (playing)
            {
                elapsed += deltaTime;
            }
        }
    }
}
