// Stand-in for the Spine runtime's Skeleton and Bone (namespace Spine): the skeleton's horizontal flip (ScaleX),
// its tint (SetColor) and its bones. The skeleton data (the art) is not here, so a bone exists for any name asked,
// at the skeleton's origin unless set otherwise.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        public float ScaleX = 1f;
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public void SetColor(Color color) { R = color.r; G = color.g; B = color.b; A = color.a; }

        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out var bone)) bones[boneName] = bone = new Bone();
            return bone;
        }
    }

    public class Bone
    {
        public float WorldX, WorldY;   // in the skeleton's space

        // Spine.Unity's extension of the same name: the bone's position in the world, for the skeleton's transform.
        public Vector3 GetWorldPosition(Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(WorldX, WorldY, 0f));
        }
    }
}
