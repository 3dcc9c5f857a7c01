/*
 * Singleton that holds the player's mail, keyed by mail ID, and updates it from server reply
 * packets. A full mail-list reply clears and rebuilds the store. Add packets insert new mails, and
 * a specify packet with action 1810 removes the listed IDs. A mail with reward items first queues
 * its content with ContentLoaderScheduler and is added in the load callback. m_LoadingCount tracks
 * pending loads, so IsReady is false until they finish.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MailSystem : MonoBehaviour, IPacketProcessable
    {
        public static readonly int MaxMailCount = 50;    

        private static MailSystem m_Instance;

        private int m_LoadingCount = 0;

        public Dictionary<int, MailInfo> m_ContainMails = new Dictionary<int, MailInfo>();

        /// <summary>
        /// Created on first access. Registering with ManagerList and PacketActionManager is what
        /// routes server replies to Process.
        /// </summary>
        public static MailSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject mailSystem = new GameObject("MailSystem");
                    m_Instance = mailSystem.AddComponent<MailSystem>();
                    ManagerList.Instance.AddInToList(mailSystem);
                    PacketActionManager.Instance.Register(m_Instance);
                }

                return m_Instance;
            }
        }

        public Dictionary<int, MailInfo>.ValueCollection ContainMails
        {
            get
            {
                return m_ContainMails.Values;
            }
        }

        public bool IsReady { get { return 0 == this.m_LoadingCount; } }

        public bool Initialize()
        {
            return true;
        }

        public int Priority
        {
            get { return PacketActionManager.Process_Priority_DEFAULT; }
        }

        public void Process(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyMailListPacket>())
                {
                    // The store is emptied right away. Mails that need content loading reappear
                    // only when their loads complete.
                    m_ContainMails.Clear();

                    List<MailContentSchema> mails = group.ReplyPacket<ReplyMailListPacket>().Data.Content;
                    for (int i = 0; i < mails.Count; i++)
                    {
                        // The copy gives each lambda its own mail. Capturing the loop variable i
                        // would leave every callback with its final value.
                        MailContentSchema temp = mails[i];
                        LoadMail(temp, () => { AddToMailContainer(temp); });
                    }
                }

                if (group.ReplyMailAddPackets != null)
                {
                    foreach (ReplyMailAddPacket addPacket in group.ReplyMailAddPackets)
                    {
                        LoadMail(addPacket.Data, () =>
                        {
                            // Every add packet's callback adds the data of all add packets in the
                            // group. AddToMailContainer skips IDs already present, so the repeated
                            // adds do nothing.
                            foreach (ReplyMailAddPacket replyMailAddPacket in group.ReplyMailAddPackets)
                            {
                                AddToMailContainer(replyMailAddPacket.Data);
                            }
                        });
                    }
                }

                if (group.Contains<ReplyMailSpecifyPacket>())
                {
                    ReplyMailActionSchema mails = group.ReplyPacket<ReplyMailSpecifyPacket>().Data;
                    // Removal happens only when Action equals 1810. Any other action leaves the
                    // store unchanged.
                    if (mails.Action == 1810)
                    {
                        foreach (int num in mails.MailIDList)
                        {
                            m_ContainMails.Remove(num);
                        }
                    }

                }
            }
        }

        void LoadMail(MailContentSchema mail, System.Action callback)
        {
            // Reward and its RewardList must be non-null for every mail passed in.
            if (mail.Reward.RewardList.Count > 0)
            {
                // Incremented once per mail, not once per item. The matching decrement happens in
                // the LoadGo callback.
                ++m_LoadingCount;
                for (int i = 0; i < mail.Reward.RewardList.Count; i++)
                {
                    BagItemSchema item = mail.Reward.RewardList[i];
                    ContentLoaderScheduler.Instance.AddLoadContent(item.ItemID, item.ItemType, true);
                    // Type 28 items also queue the custom skill of their main attribute, if
                    // present, and of each sub attribute, using content type 22.
                    if (item.ItemType == 28)
                    {
                        if (item.EquipmentData.MainAttribute != null)
                        {
                            ContentLoaderScheduler.Instance.AddLoadContent(item.EquipmentData.MainAttribute.CustomSkillID, 22, true);
                        }
                        for (int j = 0; j < item.EquipmentData.SubAttributeList.Count; j++)
                        {
                            ContentLoaderScheduler.Instance.AddLoadContent(item.EquipmentData.SubAttributeList[j].CustomSkillID, 22, true);
                        }
                    }
                }

                // The callback adds the mail before the count drops, so IsReady turns true only
                // after the mail is in the store.
                ContentLoaderScheduler.Instance.LoadGo(() => {
                    callback();
                    m_LoadingCount--;
                }, true, "id_loading_progress_mail_reward");
            }
            else
            {
                // A mail without reward items is added at once and never touches m_LoadingCount.
                AddToMailContainer(mail);
            }
        }

        void AddToMailContainer(MailContentSchema mail)
        {
            // The first mail stored under an ID wins, and later mails with the same ID are
            // ignored. A null mail is ignored as well.
            if (mail != null && !m_ContainMails.ContainsKey(mail.ID))
            {
                MailInfo mailContent = new MailInfo(mail);
                if (mailContent != null)
                {
                    m_ContainMails.Add(mailContent.ID, mailContent);
                }
            }
        }

        /// <summary>
        /// Removes the mail from the local store only. Nothing is sent to the server here.
        /// </summary>
        public void DeleteMail(MailInfo mail)
        {
            if (m_ContainMails.ContainsKey(mail.ID))
            {
                m_ContainMails.Remove(mail.ID);
            }
        }

        /// <summary>
        /// Returns true as soon as one unread mail is found. An empty store returns false.
        /// </summary>
        public bool IsNewMailExisted()
        {
            bool isNewMsg = false;
            foreach (MailInfo mail in m_ContainMails.Values)
            {
                if (!mail.IsRead)
                {
                    isNewMsg = true;
                    break;
                }
            }
            return isNewMsg;
        }
    }
}
