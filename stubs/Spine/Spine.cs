// Stand-in for the spine-csharp runtime: skeleton data (bones, slots, skins, animations with durations),
// skeletons, animation state and the timeline base the game's ScaleTimeline extends. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    [Serializable]
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                Array.Resize(ref Items, Math.Max(4, Items.Length * 2));
            }
            Items[Count++] = item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return Items[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Event
    {
    }

    public class BoneData
    {
        public string name;
        public float scaleX = 1;
        public float scaleY = 1;
    }

    public class Bone
    {
        public BoneData data;
        public float scaleX;
        public float scaleY;

        public Bone(BoneData data)
        {
            this.data = data;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
        }
    }

    public class SlotData
    {
        public string name;
        public string attachmentName;
        public string Name => name;
    }

    public class Slot
    {
        public SlotData Data;
        /// <summary>
        /// Holds the attachment's name, where spine-csharp holds an Attachment object.
        /// </summary>
        public string Attachment;
        public float r = 1, g = 1, b = 1, a = 1;

        public Slot(SlotData data)
        {
            Data = data;
            Attachment = data.attachmentName;
        }
    }

    public class Skin
    {
        public string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name => name;
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; set; }

        /// <summary>The index of the first frame entry after the target time (frames grouped by step).</summary>
        internal static int binarySearch(float[] values, float target, int step)
        {
            int low = 0;
            int high = values.Length / step - 2;
            if (high == 0)
            {
                return step;
            }
            int current = (int)((uint)high >> 1);
            while (true)
            {
                if (values[(current + 1) * step] <= target)
                {
                    low = current + 1;
                }
                else
                {
                    high = current;
                }
                if (low == high)
                {
                    return (low + 1) * step;
                }
                current = (int)((uint)(low + high) >> 1);
            }
        }
    }

    public class SkeletonData
    {
        public string name;
        public ExposedList<BoneData> Bones = new ExposedList<BoneData>();
        public ExposedList<SlotData> Slots = new ExposedList<SlotData>();
        public ExposedList<Skin> Skins = new ExposedList<Skin>();
        public ExposedList<Animation> Animations = new ExposedList<Animation>();
        public Skin defaultSkin;

        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations.Items[i].Name == animationName)
                {
                    return Animations.Items[i];
                }
            }
            return null;
        }

        public Skin FindSkin(string skinName)
        {
            for (int i = 0; i < Skins.Count; i++)
            {
                if (Skins.Items[i].name == skinName)
                {
                    return Skins.Items[i];
                }
            }
            return null;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public ExposedList<Slot> slots = new ExposedList<Slot>();
        public Skin skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            for (int i = 0; i < data.Bones.Count; i++)
            {
                bones.Add(new Bone(data.Bones.Items[i]));
            }
            for (int i = 0; i < data.Slots.Count; i++)
            {
                slots.Add(new Slot(data.Slots.Items[i]));
            }
            skin = data.defaultSkin;
        }

        public SkeletonData Data => data;
        public ExposedList<Slot> Slots => slots;
        public Skin Skin => skin;

        public Slot FindSlot(string slotName)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots.Items[i].Data.name == slotName)
                {
                    return slots.Items[i];
                }
            }
            return null;
        }

        public void SetSkin(string skinName)
        {
            var found = data.FindSkin(skinName);
            if (found == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            skin = found;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            var slot = FindSlot(slotName);
            if (slot == null)
            {
                throw new Exception("Slot not found: " + slotName);
            }
            // Any name is accepted, unlike spine-csharp, which throws when the skin holds no such
            // attachment for the slot.
            slot.Attachment = attachmentName;
        }

        /// <summary>
        /// Resets only bone scales, slot attachments and slot colour, and sets the colour to white,
        /// whereas spine-csharp resets every bone transform and the draw order and takes each
        /// colour from the slot data.
        /// </summary>
        public void SetToSetupPose()
        {
            for (int i = 0; i < bones.Count; i++)
            {
                bones.Items[i].scaleX = bones.Items[i].data.scaleX;
                bones.Items[i].scaleY = bones.Items[i].data.scaleY;
            }
            for (int i = 0; i < slots.Count; i++)
            {
                var s = slots.Items[i];
                s.Attachment = s.Data.attachmentName;
                s.r = s.g = s.b = s.a = 1;
            }
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public float Time { get; set; }
        public float EndTime { get; set; }
        public bool Loop { get; set; }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; }
    }

    public class AnimationState
    {
        private TrackEntry _current;

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; }

        /// <summary>
        /// There is a single track, so any index other than 0 gives null, and SetAnimation replaces
        /// that one entry whatever index it gets, with no mixing, unlike spine-csharp's many
        /// tracks.
        /// </summary>
        public TrackEntry GetCurrent(int trackIndex) => trackIndex == 0 ? _current : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            _current = new TrackEntry { Animation = animation, EndTime = animation.Duration, Loop = loop };
            return _current;
        }

        public void Update(float delta)
        {
            if (_current == null)
            {
                return;
            }
            _current.Time += delta;
            if (_current.Loop && _current.EndTime > 0 && _current.Time >= _current.EndTime)
            {
                // Time is wrapped back below EndTime (EndTime 2, Time 1.9 plus 0.3 gives 0.2),
                // whereas spine-csharp lets the time keep growing and wraps it only when applying.
                _current.Time %= _current.EndTime;
            }
        }
    }

    public abstract class CurveTimeline
    {
        private const float LINEAR = 0, STEPPED = 1, BEZIER = 2;
        private const int BEZIER_SIZE = 10 * 2 - 1;
        private readonly float[] curves;

        protected CurveTimeline(int frameCount)
        {
            // The curve table starts all zero, which is LINEAR for every segment, and nothing can
            // change it, unlike spine-csharp, whose SetLinear, SetStepped and SetCurve set each
            // segment.
            curves = new float[(frameCount - 1) * BEZIER_SIZE];
        }

        /// <summary>Eases the percent between two frames by the segment's curve: linear, stepped or Bezier.</summary>
        public float GetCurvePercent(int frameIndex, float percent)
        {
            percent = Math.Max(0, Math.Min(1, percent));
            int i = frameIndex * BEZIER_SIZE;
            float type = curves[i];
            if (type == LINEAR)
            {
                return percent;
            }
            if (type == STEPPED)
            {
                return 0;
            }
            i++;
            float x = 0;
            for (int start = i, n = i + BEZIER_SIZE - 1; i < n; i += 2)
            {
                x = curves[i];
                if (x >= percent)
                {
                    float prevX, prevY;
                    if (i == start)
                    {
                        prevX = 0;
                        prevY = 0;
                    }
                    else
                    {
                        prevX = curves[i - 2];
                        prevY = curves[i - 1];
                    }
                    return prevY + (curves[i + 1] - prevY) * (percent - prevX) / (x - prevX);
                }
            }
            float y = curves[i - 1];
            return y + (1 - y) * (percent - x) / (1 - x);
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }

    public class TranslateTimeline : CurveTimeline
    {
        public const int ENTRIES = 3;
        protected const int PREV_TIME = -3, PREV_X = -2, PREV_Y = -1;
        protected const int X = 1, Y = 2;

        internal int boneIndex;
        internal float[] frames;

        public TranslateTimeline(int frameCount) : base(frameCount)
        {
            frames = new float[frameCount * ENTRIES];
        }

        public int BoneIndex
        {
            get { return boneIndex; }
            set { boneIndex = value; }
        }

        public void SetFrame(int frameIndex, float time, float x, float y)
        {
            frameIndex *= ENTRIES;
            frames[frameIndex] = time;
            frames[frameIndex + X] = x;
            frames[frameIndex + Y] = y;
        }

        /// <summary>
        /// Moves no bone, unlike spine-csharp, which sets the bone's translation from the frames.
        /// </summary>
        public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
        {
        }
    }
}
