/*
 * Applies a keyframed scale animation to one bone as factors of the bone's setup-pose scale.
 * Before the first key nothing changes. Past the last key the last key's values are used. Between
 * keys the two neighbouring keys are blended by the curve percent. The result is then mixed into
 * the bone's current scale by alpha.
 */
namespace Spine {
	public class ScaleTimeline : TranslateTimeline {
		public ScaleTimeline (int frameCount) : base(frameCount) {
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = base.frames;
			if (time < frames[0]) return; // Time is before first frame.

			// A bone index past the skeleton's bone array is logged with skeleton and skin names
			// and skipped rather than thrown.
			if (boneIndex >= skeleton.bones.Items.Length) {
				UnityEngine.Debug.LogErrorFormat("ScaleTimeline.Apply bone index is out of range. In: {0} : {1} : {2}", skeleton.data.name, skeleton.skin == null ? null : skeleton.skin.name, skeleton.data.defaultSkin.name);
				return;
			}

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - ENTRIES]) { // Time is after last frame.
				// Blend toward setup scale times key value: with setup 1, key 2, current 1 and
				// alpha 0.5, scaleX becomes 1 + (2 - 1) * 0.5 = 1.5.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length + PREV_X] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length + PREV_Y] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, ENTRIES);
			float prevX = frames[frameIndex + PREV_X]; 
			float prevY = frames[frameIndex + PREV_Y];
			float frameTime = frames[frameIndex];
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_TIME] - frameTime);
			// The raw percent is clamped to 0..1 before the curve is applied, so time outside the
			// key span cannot extrapolate.
			percent = GetCurvePercent(frameIndex / ENTRIES - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			bone.scaleX += (bone.data.scaleX * (prevX + (frames[frameIndex + X] - prevX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (prevY + (frames[frameIndex + Y] - prevY) * percent) - bone.scaleY) * alpha;
		}
	}
}
