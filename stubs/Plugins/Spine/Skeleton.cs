// Plug-in stand-in (Spine runtime): skeletons, bones and the animation state. There is no skeleton data here: bones are
// whatever was put in Bones, and every animation lasts AnimationState.Duration seconds.
using System.Collections.Generic;

namespace Spine
{
	public class BoneData
	{
		public string Name;
		public float Length;
	}

	public class Bone
	{
		public BoneData Data;
		public float WorldX, WorldY, Rotation, WorldRotationX;
	}

	public class Skeleton
	{
		public float R = 1f, G = 1f, B = 1f, A = 1f;
		public readonly List<Bone> Bones = new List<Bone>();
		public string Skin { get; private set; }

		public Bone FindBone(string boneName) => Bones.Find(bone => bone.Data.Name == boneName);
		public void SetSkin(string skinName) => Skin = skinName;
	}

	/// <summary>Plays one animation on track 0; Complete is raised each time it ends (every loop when looping).</summary>
	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public const float Duration = 1f;
		public event CompleteDelegate Complete;
		string animation;
		bool loop;
		float time;
		int loops;

		internal void SetAnimation(string animationName, bool loop)
		{
			animation = animationName;
			this.loop = loop;
			time = 0f;
			loops = 0;
		}

		internal void Update(float deltaTime)
		{
			if (string.IsNullOrEmpty(animation) || (time += deltaTime) < Duration) return;
			time -= Duration;
			loops++;
			if (!loop) animation = null;
			Complete?.Invoke(this, 0, loops);
		}
	}
}
