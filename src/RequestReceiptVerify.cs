/*
 * Builds request 0x0900, which carries a platform number and a base64 receipt string for
 * verification. Both values are fixed at construction and cannot be changed from outside the
 * class.
 */
namespace GalriVo.Inverse
{
    public class RequestReceiptVerify : RequestPacket
    {
        /// <summary>
        /// Private setters keep the platform and receipt read-only after construction.
        /// </summary>
        public int PlatFromID { get; private set; }
        public string Base64StringReceipt { get; private set; }

        public RequestReceiptVerify(int platform, string base64StringReceipt)
        {
            PlatFromID = platform;
            Base64StringReceipt = base64StringReceipt;     
        }

        /// <summary>
        /// A new schema is built on every call, so repeated sends serialize the same two values
        /// from the properties.
        /// </summary>
        protected override byte[] GetPacketData()
        {
            RequestReceiptVerifySchema verifyData = new RequestReceiptVerifySchema();
            // Copied as given. This class does not validate the platform number or the receipt
            // text.
            verifyData.Platform = PlatFromID;
            verifyData.ReceiptData = Base64StringReceipt;

            return GalriVo.Utility.Serializer.Serialize<RequestReceiptVerifySchema>(verifyData);
        }

        protected override uint GetPacketID()
        {
            return 0x0900;
        }
    }
}
