// Plug-in stand-in (Spine for the engine): the skeleton components. Nothing is drawn; SkeletonAnimation runs its
// AnimationState on the frame loop.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		public Skeleton skeleton = new Skeleton();
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public bool loop;
		public AnimationState state = new AnimationState();
		string animationName;

		/// <summary>Setting it starts that animation (null stops it), looping if loop is set.</summary>
		public string AnimationName
		{
			get => animationName;
			set { animationName = value; state.SetAnimation(value, loop); }
		}

		/// <summary>With overwrite, the state starts afresh (without its handlers) and replays AnimationName.</summary>
		public void Initialize(bool overwrite)
		{
			if (!overwrite) return;
			state = new AnimationState();
			state.SetAnimation(animationName, loop);
		}

		void Update() => state.Update(Time.deltaTime);
	}

	public class SkeletonUtilityBone : MonoBehaviour
	{
		public enum Mode { Follow, Override }
		public Mode mode;
	}

	public class SkeletonUtility : MonoBehaviour
	{
		/// <summary>Adds a root child holding one child per bone, named after it, each with a SkeletonUtilityBone.</summary>
		public GameObject SpawnHierarchy(SkeletonUtilityBone.Mode mode, bool pos, bool rot, bool sca)
		{
			GameObject root = new GameObject("SkeletonUtility-Root");
			root.transform.SetParent(transform, false);
			SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
			if (skeletonRenderer != null)
			{
				foreach (Bone bone in skeletonRenderer.skeleton.Bones)
				{
					GameObject boneObject = new GameObject(bone.Data.Name);
					boneObject.transform.SetParent(root.transform, false);
					boneObject.AddComponent<SkeletonUtilityBone>().mode = mode;
				}
			}
			return root;
		}
	}
}

namespace Spine.Unity.Modules
{
	public class SkeletonUtilityEyeConstraint : MonoBehaviour
	{
		public Transform[] eyes;
		public float radius;
		public Vector3 targetPosition;
	}
}
