/*
 * On Awake, loads the monkey skeleton data from Resources when none is assigned, and gives it to
 * the SkeletonGraphic only if that has none.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class ReloadMonkeyUIAssetData : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;


    void Awake()
    {
        if (!skeletonDataAsset)
            skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Sprites/monkey/monkey_SkeletonData");
        if (!GetComponent<SkeletonGraphic>().skeletonDataAsset)
            GetComponent<SkeletonGraphic>().skeletonDataAsset = skeletonDataAsset;
    }
}
