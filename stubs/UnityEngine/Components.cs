// Stand-in for Unity (UnityEngine): the built-in components and assets that the scenes hold.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>An orthographic camera; screen pixels map to world units through orthographicSize.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            // Returns the first Camera on any active object, with no check of enabled or tag;
            // Unity's Camera.main is the first enabled camera tagged MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixels = Screen.height / (2 * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(d.x * pixels + Screen.width / 2f, d.y * pixels + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixels = Screen.height / (2 * orthographicSize);
            return transform.position + new Vector3((position.x - Screen.width / 2f) / pixels, (position.y - Screen.height / 2f) / pixels, position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class MeshRenderer : Component
    {
        public string sortingLayerName;
    }

    public class BoxCollider2D : Component
    {
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Debug.Log("particle: " + name);
        }
    }

    /// <summary>A sound that plays on an enabled, unmuted source writes a line.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        /// <summary>
        /// Empty, where Unity stops the playing clip; here Play only writes a line and loop is
        /// never read, so nothing is left playing.
        /// </summary>
        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && !mute)
            {
                Debug.Log("sound: " + clip.name);
            }
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Plays one of its clips by name; reaching an event's time calls that method on the object.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimationClip[] clips;

        private AnimationClip state;
        private float time;
        private int nextEvent;

        public void Play(string stateName)
        {
            state = clips.First(c => c.name == stateName);
            time = 0;
            nextEvent = 0;
        }

        private void Update()
        {
            if (state == null)
            {
                return;
            }
            AnimationClip playing = state;
            time += Time.deltaTime;
            while (state == playing && nextEvent < playing.events.Length && playing.events[nextEvent].time <= time)
            {
                gameObject.SendMessage(playing.events[nextEvent++].functionName);
            }
            if (state == playing && time >= playing.length)
            {
                state = null;
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
    }
}
