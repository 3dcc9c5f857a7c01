using UnityEngine;

namespace GalriVo.Inverse
{
    public abstract class BaseDebugInfo : MonoBehaviour
    {
        public static bool IsEnabled
        {
            get
            {
#if DEBUG_INFO
                return true;
#else
                return false;
#endif
            }
        }

        public static bool ShowDebugEntrySettings
        {
            get
            {
#if DEBUG_ENTRY_SETTINGS
                return true;
#else
                return false;
#endif
            }
        }
        
        void Start()
        {
            if (IsEnabled)
            {
                DoSomething();
            }
        }

        protected abstract void DoSomething();
    }

    public class DebugInfoFlipTransform : BaseDebugInfo
    {
        public bool FlipX;
        public bool FlipY;
        public bool FlipZ;

        protected override void DoSomething()
        {
            var scale = gameObject.transform.localScale;
            scale.x *= FlipX ? -1.0f : 1.0f;
            scale.y *= FlipY ? -1.0f : 1.0f;
            scale.z *= FlipZ ? -1.0f : 1.0f;
            gameObject.transform.localScale = scale;
        }
    }

    public class DebugInfoTitleLogo : BaseDebugInfo
    {
        public Vector3 RotateOffset = Vector3.zero;
        public Vector3 PositionOffset = Vector3.zero;

        protected override void DoSomething()
        {
            var rot = gameObject.transform.localEulerAngles;
            rot += RotateOffset;
            gameObject.transform.localEulerAngles = rot;

            var pos = gameObject.transform.localPosition;
            pos += PositionOffset;
            gameObject.transform.localPosition = pos;
        }
    }
}
