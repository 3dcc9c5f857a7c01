/*
 * A consumable stack, either an experience or a stamina item, built from store content with a
 * quantity of zero. The quantity is later set from server schemas that match both the item's ID
 * and its type. The image name is looked up once and cached.
 */
using System;

namespace GalriVo.Inverse
{
    public class ConsumptiveItemInfo
    {
        public int ID { private set; get; }
        public int ItemType { private set; get; }
        public int Quantity { private set; get; }
        public int ItemValue { private set; get; }
        public int ImageID { private set; get; }

        private string m_ImageName = string.Empty;
        public string ImageName
        {
            get
            {
                // An empty result from the lookup is not cached, so the lookup is tried again on
                // the next access.
                if (string.IsNullOrEmpty(m_ImageName))
                {
                    m_ImageName = ContentManager.Instance.GetImageName(ImageID);
                }

                return m_ImageName;
            }
        }
        public ConsumptiveItemInfo(StoreContent.ExpItem item)
        {
            ID = item.id;
            ItemType = (int)BaseContent.ContentType.ConsumableItemExp;
            ItemValue = item.value;
            ImageID = item.imageID;
        }

        public ConsumptiveItemInfo(StoreContent.StaminaItem item)
        {
            ID = item.id;
            ItemType = (int)BaseContent.ContentType.ConsumableItemStamina;
            ItemValue = item.value;
            ImageID = item.imageID;
        }

        public void UpdateConsumptiveItemInfo(ReplyConsumptiveItemSchema schema)
        {
            // Schemas that are null, or whose ID or type differs, are ignored. An experience item
            // and a stamina item that share an ID therefore never receive each other's quantity.
            if(schema != null && schema.ID == ID && schema.Type == ItemType)
            {
                Quantity = schema.Qty;
            }
        }
    }
}
