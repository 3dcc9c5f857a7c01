/*
 * A GraphicRaycaster whose sortOrderPriority returns the settable SortOrder, which the EventSystem
 * uses to order hits from different raycasters. SetCanvasOrder finds an object by name and sets
 * the order on its WorldRaycaster. It does nothing for an empty name, a missing object or a
 * missing component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class WorldRaycaster : GraphicRaycaster
    {
        public int SortOrder;
        public override int sortOrderPriority
        {
            get
            {
                return SortOrder;
            }
        }

        public static void SetCanvasOrder(string canvas, int order)
        {
            if (!string.IsNullOrEmpty(canvas))
            {
                GameObject go = GameObject.Find(canvas);
                if (null != go)
                {
                    WorldRaycaster wr = go.GetComponent<WorldRaycaster>();
                    if (null != wr)
                    {
                        wr.SortOrder = order;
                    }
                }
            }
        }
    }
}
