/*
 * Builds one mail model from a server MailContentSchema. The constructor copies the header fields,
 * resolves the localized title and description, and splits the reward into currency, gacha
 * tickets, consumptive items and bag items. Bag items are sorted into hero and equipment lists by
 * item type. IsRead is the only state that can change after construction, through SetRead. A
 * localized key may carry format arguments joined by "#$#".
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class MailInfo
    {
        private List<BagItemSchema> m_HeroList = new List<BagItemSchema>();
        private List<BagItemSchema> m_EquipmentList = new List<BagItemSchema>();
        private List<GachaTicketSchema> m_GachaTicketList = new List<GachaTicketSchema>();
        private List<ReplyConsumptiveItemSchema> m_ConsumptiveItemList = new List<ReplyConsumptiveItemSchema>();

        private string[] m_Separator = new string[] { "#$#" };

        public MailInfo(MailContentSchema data)
        {
            ID = data.ID;
            IsRead = data.IsRead;
            TitleID = data.TitleID;
            DefaultTitle = data.Title;
            DescriptionID = data.DescriptionID;
            DefaultDescription = data.Description;
            AddTime = data.AddTime;
            GroupID = data.GroupID;
            // Runs last because it reads TitleID and DescriptionID, which are assigned just above.
            ProcessMailContent(data.Reward);
        }

        public int ID { get; private set; }

        public bool IsRead { get; private set; }

        public uint Gold { get; private set; }

        public uint Crystal { get; private set; }

        public string TitleID { get; private set; }
        
        public string DefaultTitle { get; private set; }
        
        public string DescriptionID { get; private set; }

        public string DefaultDescription { get; private set; }

        public string AddTime { get; private set; }

        public string GroupID { get; private set; }

        public bool HasCurrency
        {
            get
            {
                // Gold and Crystal are uint, so "!= 0" and "> 0" mean the same thing here.
                return Crystal > 0 || Gold != 0;
            }
        }

        public bool HasItem
        {
            get
            {
                return m_HeroList.Count > 0 || m_EquipmentList.Count > 0 || m_GachaTicketList.Count > 0 || m_ConsumptiveItemList.Count > 0;
            }
        }

        /// <summary>
        /// These getters return the internal lists themselves, so changes a caller makes show up in
        /// this mail.
        /// </summary>
        public List<BagItemSchema> HeroList
        {
            get
            {
                return m_HeroList;
            }
        }

        public List<BagItemSchema> EquipmentList
        {
            get
            {
                return m_EquipmentList;
            }
        }

        public List<GachaTicketSchema> GachaTicketList
        {
            get
            {
                return m_GachaTicketList;
            }
        }

        public List<ReplyConsumptiveItemSchema> ConsumptiveItemList
        {
            get
            {
                return m_ConsumptiveItemList;
            }
        }

        public void SetRead()
        {
            IsRead = true;
        }

        #region ProcessMailContent
        private void ProcessMailContent(RewardSchema rewardSchema)
        {
            // When either ID is non-empty, both default texts are replaced. For example, with
            // TitleID set and DescriptionID empty, the server's description is overwritten with
            // string.Empty.
            if (!string.IsNullOrEmpty(TitleID) || !string.IsNullOrEmpty(DescriptionID))
            {
                DefaultTitle = ProcessID(TitleID);
                DefaultDescription = ProcessID(DescriptionID);
            }

            if (rewardSchema != null)
            {
                Gold = rewardSchema.Gold;
                Crystal = rewardSchema.Crystal;
                // List.AddRange throws on a null collection, so GachaTickets and ConsumptiveItems
                // must be non-null whenever a reward is present.
                m_GachaTicketList.AddRange(rewardSchema.GachaTickets);
                m_ConsumptiveItemList.AddRange(rewardSchema.ConsumptiveItems);

                for (int rewardIndex = 0; rewardIndex < rewardSchema.RewardList.Count; ++rewardIndex)
                {
                    BagItemSchema item = rewardSchema.RewardList[rewardIndex];
                    if (item != null)
                    {
                        // Items of type 28 go to the equipment list and items of type 25 go to the
                        // hero list. Any other type is dropped and is not counted by HasItem.
                        if (item.ItemType == 28)
                        {
                            m_EquipmentList.Add(item);
                        }
                        else if (item.ItemType == 25)
                        {
                            m_HeroList.Add(item);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Extracts string text and string list from inputValue string value.
        /// </summary>
        /// <param name="inputValue">Input value.</param>
        /// <param name="id">Extracted string text.</param>
        /// <param name="parameters">Extracted string array.</param>
        /// <returns>true : success, false: failure</returns>
        private bool ExtractParameter(string inputValue, out string id, out string[] parameters)
        {
            id = string.Empty;
            parameters = null;


            if (!string.IsNullOrEmpty(inputValue))
            {
                // cut from "#$#" symbol.
                string[] slices = inputValue.Split(m_Separator, System.StringSplitOptions.None);
                if (slices.Length > 0)
                {
                    id = slices[0];
                }
                if (slices.Length > 1)
                {
                    int paramCount = slices.Length - 1;
                    parameters = new string[paramCount];
                    Array.Copy(slices, 1, parameters, 0, paramCount);
                }
            }

            // Success depends only on the first slice, so "#$#x" yields an empty id and returns
            // false.
            return !string.IsNullOrEmpty(id);
        }

        private string ProcessID(string inputID)
        {
            string id;
            string[] parameters;
            if (ExtractParameter(inputID, out id, out parameters))
            {
                if (parameters == null)
                {
                    return SSLocalization.Instance.GetString(id);
                }
                else
                {
                    string template = SSLocalization.Instance.GetString(id);
                    // The extra slices fill the template's numbered placeholders in order: {0}
                    // gets the first, {1} the second.
                    return string.Format(template, parameters);
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
