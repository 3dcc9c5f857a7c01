/*
 * Acts as one row of the store page's vertical list, choosing which prefab to build for a store
 * area by its AreaType and parenting the result under itself. Small areas become a StoreAreaItem
 * card, Large, Stamina and BagSlot areas show only their first product as a single StoreItem with
 * remaining time requested, and Gacha areas become a GachaAreaItem. Init returns false when
 * nothing was built so StorePage can destroy the row. For Small and Gacha areas it copies the
 * child's MinHeight into its own LayoutElement, and StorePage sums those heights to size the
 * scroll content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StoreAreaSelector : MonoBehaviour
    {
        [SerializeField]
        private StoreAreaItem m_StoreAreaItemTemplate;
        [SerializeField]
        private StoreItem m_StoreItemTemplate;
        [SerializeField]
        private GachaAreaItem m_GachaItemTemplate;

        /// <summary>
        /// A null area, an area type not listed below, a missing template or an empty item list all
        /// fall through to false.
        /// </summary>
        public bool Init(StoreArea product)
        {
            if (product != null)
            {
                switch (product.AreaType)
                {
                    case StoreAreaType.Small:
                        {
                            if (product.Items != null && product.Items.Count > 0 && m_StoreAreaItemTemplate != null)
                            {
                                // Parented only after Init succeeds, so a card with no valid
                                // products never enters this row's hierarchy.
                                StoreAreaItem item = Instantiate(m_StoreAreaItemTemplate);
                                if (item != null)
                                {
                                    if (item.Init(product))
                                    {
                                        item.transform.SetParent(transform, false);
                                        LayoutElement layoutElement = GetComponent<LayoutElement>();
                                        if (layoutElement != null)
                                            layoutElement.minHeight = item.MinHeight;
                                        return true;
                                    }
                                    else
                                    {
                                        Destroy(item.gameObject);
                                        return false;
                                    }
                                }
                            }
                        }
                        break;

                    case StoreAreaType.Large:
                    case StoreAreaType.Stamina:
                    case StoreAreaType.BagSlot:
                        {
                            if (m_StoreItemTemplate != null && product.Items != null && product.Items.Count > 0)
                            {
                                StoreItem item = Instantiate(m_StoreItemTemplate);
                                if (item != null)
                                {
                                    // Only Items[0] is shown; passing true asks for a countdown,
                                    // but StoreItem still shows one only for a scheduled product.
                                    if (item.Init(product.Items[0], true))
                                    {
                                        item.transform.SetParent(transform, false);
                                        return true;
                                    }
                                    else
                                    {
                                        Destroy(item.gameObject);
                                        return false;
                                    }
                                }
                            }
                        }
                        break;
                    case StoreAreaType.Gacha:
                        {
                            if (m_GachaItemTemplate != null)
                            {
                                GachaAreaItem item = Instantiate(m_GachaItemTemplate);
                                if (item != null)
                                {
                                    // Unlike the other branches this parents before Init and uses
                                    // no result from Init, so it returns true whenever the
                                    // instance exists.
                                    item.transform.SetParent(transform, false);
                                    item.Init(product);
                                    LayoutElement layoutElement = GetComponent<LayoutElement>();
                                    if(layoutElement != null)
                                        layoutElement.minHeight = item.MinHeight;
                                    return true;
                                }
                            }
                        }
                        break;
                }
            }
            return false;
        }
    }
}
