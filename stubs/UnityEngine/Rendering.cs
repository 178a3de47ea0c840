// Stand-in for Unity's renderers, particles, audio and Animator: plain state, no drawing and no
// sound. An audio clip that plays prints `audio: CLIP`; the Animator plays the clips that the host
// gives each trigger and calls their events by method name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here; Unity's TrailRenderer.Clear removes the points already laid down.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value)
                {
                    positions.Add(Vector3.zero);
                }
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// A plain field here that any code can set, while Unity's ParticleSystem.isPlaying is
        /// read-only.
        /// </summary>
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Engine.Print("audio: " + (clip == null ? "none" : clip.name));
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string method;
    }

    [Serializable]
    public class AnimationClip
    {
        public string trigger;
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> playing = new List<Animator>();

        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float elapsed;
        [NonSerialized] int nextEvent;

        /// <summary>The host's part: the clip that a trigger plays, its length and its events.</summary>
        public void AddClip(string trigger, float length, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { trigger = trigger, length = length };
            clip.events.AddRange(events.Select(e => new AnimationEvent { time = e.time, method = e.method }));
            clips.Add(clip);
        }

        public void SetTrigger(string name)
        {
            // A trigger with no matching clip stops the clip that was playing here, whereas Unity
            // only warns that the parameter does not exist.
            current = clips.FirstOrDefault(c => c.trigger == name);
            elapsed = 0;
            nextEvent = 0;
            if (current != null && !playing.Contains(this))
            {
                playing.Add(this);
            }
        }

        internal static void TickAll()
        {
            foreach (Animator a in playing.ToList())
            {
                if (a.destroyed || a.current == null)
                {
                    playing.Remove(a);
                }
                else if (a.isActiveAndEnabled)
                {
                    a.Tick();
                }
            }
        }

        void Tick()
        {
            AnimationClip clip = current;
            elapsed += Engine.FrameTime;
            while (current == clip && nextEvent < clip.events.Count && clip.events[nextEvent].time <= elapsed + 1e-4f)
            {
                Engine.Send(gameObject, clip.events[nextEvent++].method);
            }
            if (current == clip && elapsed >= clip.length - 1e-4f)
            {
                current = null;
                playing.Remove(this);
            }
        }
    }
}
