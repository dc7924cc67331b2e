// Stand-in for the Spine-Unity components (namespace Spine.Unity): SkeletonMecanim (a skeleton animated by the
// Animator), SkeletonGraphic (a skeleton drawn in the UI) and SkeletonDataAsset (the skeleton data asset).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonMecanim : MonoBehaviour
    {
        [NonSerialized] Skeleton built;   // each instance builds its own, as Spine does on initialization

        public Skeleton skeleton => built ?? (built = new Skeleton());
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
    }

    public class SkeletonDataAsset : ScriptableObject { }
}
