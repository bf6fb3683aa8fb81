// Stand-in for the Spine runtime (Spine): skeleton data, skeletons, skins, attachments and the
// animation state with its timed events. Not Spine's code; written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    /// <summary>A bone's world matrix and origin, as the example gives them.</summary>
    public class Bone
    {
        public float A = 1, B, C, D = 1, WorldX, WorldY;
    }

    public class Attachment
    {
        public string Name;

        public Attachment(string name)
        {
            Name = name;
        }
    }

    public class RegionAttachment : Attachment
    {
        public float Rotation;
        public float ScaleX = 1;

        public RegionAttachment(string name) : base(name)
        {
        }
    }

    public class PointAttachment : Attachment
    {
        public float X;
        public float Y;

        public PointAttachment(string name) : base(name)
        {
        }
    }

    public class SlotData
    {
        public string Name;
        public Bone Bone;
        public Attachment Attachment;
    }

    public class Slot
    {
        public SlotData Data;
        public Bone Bone;
        public Attachment Attachment;
        public float A = 1;
    }

    /// <summary>Attachments by slot name.</summary>
    public class Skin
    {
        public string Name;
        /// <summary>
        /// Keyed by slot name alone, one attachment a slot; Spine's skins key by slot index and
        /// attachment name.
        /// </summary>
        public readonly Dictionary<string, Attachment> Attachments = new Dictionary<string, Attachment>();

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public float Time;
        public EventData Data;

        public Event(float time, string name)
        {
            Time = time;
            Data = new EventData { Name = name };
        }
    }

    /// <summary>A duration and its events, in time order.</summary>
    public class Animation
    {
        public string Name;
        public float Duration;
        public Event[] Events;

        public Animation(string name, float duration, params Event[] events)
        {
            Name = name;
            Duration = duration;
            Events = events;
        }
    }

    public class SkeletonData
    {
        public List<SlotData> Slots = new List<SlotData>();
        public List<Skin> Skins = new List<Skin>();
        public List<Animation> Animations = new List<Animation>();

        public Skin FindSkin(string skinName)
        {
            return Skins.FirstOrDefault(s => s.Name == skinName);
        }
    }

    public class Skeleton
    {
        public SkeletonData Data;
        public List<Slot> Slots;
        public Skin Skin;
        public float A = 1;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            Slots = data.Slots.Select(s => new Slot { Data = s, Bone = s.Bone, Attachment = s.Attachment }).ToList();
        }

        public Slot FindSlot(string slotName)
        {
            return Slots.FirstOrDefault(s => s.Data.Name == slotName);
        }

        /// <summary>Puts the skin's attachments on the slots that it names.</summary>
        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
            foreach (var pair in newSkin.Attachments)
            {
                FindSlot(pair.Key).Attachment = pair.Value;
            }
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        internal float time;
        internal int nextEvent;
    }

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryEventDelegate Event;

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>Replaces the track's animation and starts it from 0.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // An unknown name throws InvalidOperationException from First; Spine throws
            // ArgumentException.
            var entry = new TrackEntry { Animation = data.Animations.First(a => a.Name == animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        }

        /// <summary>
        /// Advances every track and raises each event whose time is passed, in order; a looping
        /// animation wraps and raises them again, another stops at its end.
        /// </summary>
        public void Update(float delta)
        {
            // Events are raised here, in Update; Spine's AnimationState only advances time in
            // Update and raises events when the state is applied to a skeleton.
            foreach (int index in tracks.Keys.ToList())
            {
                TrackEntry entry = tracks[index];
                Animation animation = entry.Animation;
                entry.time += delta;
                while (tracks[index] == entry)
                {
                    if (entry.nextEvent < animation.Events.Length && animation.Events[entry.nextEvent].Time <= Math.Min(entry.time, animation.Duration))
                    {
                        Event?.Invoke(entry, animation.Events[entry.nextEvent++]);
                    }
                    else if (entry.Loop && entry.time >= animation.Duration && animation.Duration > 0)
                    {
                        entry.time -= animation.Duration;
                        entry.nextEvent = 0;
                    }
                    else
                    {
                        break;
                    }
                }
                entry.time = entry.Loop ? entry.time : Math.Min(entry.time, animation.Duration);
            }
        }
    }

    public static class MathUtils
    {
        public const float RadDeg = 180f / (float)Math.PI;

        public static float CosDeg(float degrees) { return (float)Math.Cos(degrees / RadDeg); }
        public static float SinDeg(float degrees) { return (float)Math.Sin(degrees / RadDeg); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }
}
