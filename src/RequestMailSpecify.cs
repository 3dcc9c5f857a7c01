/*
 * Request packet with ID 1792 that names mails and an action for them. Callers fill the public
 * MailIDList and Action fields before sending, and the schema is built fresh each time
 * GetPacketData runs.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// scope: read or delete mail.
    /// </summary>
    public class RequestMailSpecify : RequestPacket
    {
        public enum MailAction
        {
            Read_Mails = 1793,

            Delete_Mails = 1794,

        }

        public List<int> MailIDList = new List<int>();

        /// <summary>
        /// If Action is never set it stays 0, which matches neither member, and 0 is what gets
        /// sent.
        /// </summary>
        public MailAction Action;

        public RequestMailSpecify()
        {
        }

        protected override byte[] GetPacketData()
        {
            RequestMailActionSchema requestMailActionSchema = new RequestMailActionSchema();

            foreach (int rID in MailIDList)
            {
                requestMailActionSchema.MailIDList.Add(rID);
            }

            // Example: Delete_Mails with MailIDList [5, 9] serializes Action 1794 and the IDs 5
            // and 9.
            requestMailActionSchema.Action = (uint)Action;

            return Serializer.Serialize(requestMailActionSchema);
        }

        protected override uint GetPacketID()
        {
            return 1792;
        }
    }
}
