/*
 * Wraps one gacha ticket from store content together with the quantity held. The content
 * constructor copies the ticket's gacha IDs into its own list and starts Qty at 0. UpdateTicket
 * later sets Qty from a GachaTicketSchema.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class GachaTicketInfo
    {
        public GachaTicketInfo()
        {

        }
        public GachaTicketInfo(StoreContent.GachaTicket ticketcontent)
        {
            GachaTicketContent = ticketcontent;
            ID = ticketcontent.id;
            GachaIdList = new List<int>();
            for(int i = 0; i < ticketcontent.gachaList.Count; ++i)
            {
                GachaIdList.Add(ticketcontent.gachaList[i]);
            }
            Qty = 0;
        }

        public StoreContent.GachaTicket GachaTicketContent { get; private set; }

        public int ID { get; private set; }

        public List<int> GachaIdList { get; private set; }

        public int Qty { get; private set; }

        /// <summary>
        /// 0 when built with the empty constructor.
        /// </summary>
        public int ImageID { get { return GachaTicketContent != null ? GachaTicketContent.imageID : 0; } }

        /// <summary>
        /// False when the ID list is null, as after the empty constructor.
        /// </summary>
        public bool ContainssGacha(int id)
        {
            return GachaIdList != null && GachaIdList.Contains(id);
        }

        public void UpdateTicket(GachaTicketSchema ticket)
        {
            this.Qty = ticket.Qty;
        }
    }
}
