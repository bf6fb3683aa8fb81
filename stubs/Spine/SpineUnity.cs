// Stand-in for the Spine runtime's Unity parts (Spine.Unity, Spine.Unity.Modules.AttachmentTools).
// Not Spine's code; written from its callers.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Holds the example's skeleton data, as the imported asset would.</summary>
    public class SkeletonDataAsset : Object
    {
        public SkeletonData skeletonData;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        /// <summary>The starting animation and its loop flag, as the inspector sets them.</summary>
        public string AnimationName;
        public bool loop;
        public Skeleton skeleton;

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }
        public AnimationState AnimationState { get; private set; }

        /// <summary>
        /// Builds the skeleton and its state from the asset and starts the starting animation. Does
        /// nothing while no asset is set, nor when already built unless overwrite is true.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (skeletonDataAsset == null || (skeleton != null && !overwrite))
            {
                return;
            }
            skeleton = new Skeleton(skeletonDataAsset.skeletonData);
            AnimationState = new AnimationState(skeletonDataAsset.skeletonData);
            if (!string.IsNullOrEmpty(AnimationName))
            {
                AnimationState.SetAnimation(0, AnimationName, loop);
            }
        }

        private void Update()
        {
            AnimationState?.Update(Time.deltaTime);
        }
    }

    public static class PointAttachmentExtensions
    {
        /// <summary>The point through the bone's world matrix, then placed by the transform.</summary>
        public static Vector3 GetWorldPosition(this PointAttachment attachment, Bone bone, Transform spineGameObjectTransform)
        {
            var local = new Vector3(bone.A * attachment.X + bone.B * attachment.Y + bone.WorldX, bone.C * attachment.X + bone.D * attachment.Y + bone.WorldY, 0);
            return spineGameObjectTransform.TransformPoint(local);
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        /// <summary>Copies the other skin's attachments in.</summary>
        public static void AddAttachments(this Skin destination, Skin source)
        {
            foreach (var pair in source.Attachments)
            {
                destination.Attachments[pair.Key] = pair.Value;
            }
        }
    }
}
