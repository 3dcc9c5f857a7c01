/*
 * Declares a PacketDeserializer of ReplyMailActionSchema for mail replies and the result codes for
 * reading, deleting one and deleting all mail. Each failure code is its success code plus 16.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyMailSpecifyPacket : PacketDeserializer<ReplyMailActionSchema>
    {
        public const uint MAIL_READ_SPECIFY_SUCESS		= 1809; //成功讀取郵件
	    public const uint MAIL_DELETE_SPECIFY_SUCESS	= 1810; //成功刪除郵件
	    public const uint MAIL_DELETE_ALL_SUCESS		= 1811; //成功刪除所有郵件

	    public const uint MAIL_READ_SPECIFY_FAIL		= 1825; //讀取郵件失敗
	    public const uint MAIL_DELETE_SPECIFY_FAIL		= 1826; //刪除郵件失敗
	    public const uint MAIL_DELETE_ALL_FAIL			= 1827; //刪除所有郵件失敗

        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_GET_MAIL_SPECIFY;
        }
    }
}
