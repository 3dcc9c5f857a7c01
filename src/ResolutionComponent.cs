/*
 * Scales this UI object once, at Start. When CommonUtility.IsLowerScreenAspectRatio returns true
 * it applies a fixed 1.28 scale. Otherwise it scales x and y equally so its rect matches
 * ReferencePanel by width, by height, or by whichever fills both, and z always stays 1.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class ResolutionComponent : MonoBehaviour
    {
        public GameObject ReferencePanel;

        public enum FitType
        {
            FIT_TYPE_WIDTH,
            FIT_TYPE_HEIGHT,
            FIT_TYPE_FILL_WIDTH_OR_HEIGHT
        }

        public FitType FitTypeObject;

        // Use this for initialization
        void Start()
        {
            if (CommonUtility.IsLowerScreenAspectRatio())
            {
                gameObject.transform.localScale = new Vector3(1.28f, 1.28f, 1.0f);
            }
            else
            {

                // Without a reference panel, or without RectTransforms on both objects, this
                // branch leaves the scale unchanged.
                if (null != ReferencePanel)
                {
                    RectTransform rt1 = gameObject.GetComponent<RectTransform>();
                    RectTransform rt2 = ReferencePanel.GetComponent<RectTransform>();

                    if (null != rt1 && null != rt2)
                    {
                        float scale = 1;
                        switch (FitTypeObject)
                        {
                            case FitType.FIT_TYPE_WIDTH:
                                {
                                    scale = rt2.rect.width / rt1.rect.width;
                                }
                                break;
                            case FitType.FIT_TYPE_HEIGHT:
                                {
                                    scale = rt2.rect.height / rt1.rect.height;
                                }
                                break;
                            case FitType.FIT_TYPE_FILL_WIDTH_OR_HEIGHT:
                                {
                                    // The fill mode takes the height ratio, then switches to the
                                    // width ratio if fitting by height would leave the width
                                    // short, so it ends up with the larger ratio. Example: a
                                    // 1920x1080 reference and a 1600x1000 object give 1.08 by
                                    // height. Since 1600*1.08=1728 is less than 1920, the scale
                                    // becomes 1920/1600=1.2.
                                    scale = rt2.rect.height / rt1.rect.height;
                                    if (rt2.rect.width > rt1.rect.width * scale)
                                    {
                                        scale = rt2.rect.width / rt1.rect.width;
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                        gameObject.transform.localScale = new Vector3(scale, scale, 1.0f);
                    }
                }
            }
        }
    }
}
