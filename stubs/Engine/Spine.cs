// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton that keeps the skin it is set to; nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string skin;

        public void SetSkin(string skinName) { skin = skinName; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        public Spine.Skeleton skeleton = new Spine.Skeleton();
    }
}
