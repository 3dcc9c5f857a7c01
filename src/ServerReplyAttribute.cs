/*
 * Defines the marker attribute for server reply classes and the group that holds the packets read
 * from one server reply. The group keys each packet by its exact runtime type, so each type
 * appears at most once. ReplyPacket<T> and Contains<T> match only when T is that concrete class,
 * not a base class or an interface.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 為”使用ServerReply implements IPacketReadable”註解。只有有此標註的IPacketReadable才會在期望讀取封包時被檢驗。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    class ServerReplyAttribute : Attribute
    { }

    public class ServerRepliedPacketGroup
    {
        /// <summary>
        /// 關於基礎封包的資訊
        /// </summary>
        public ReplyPacketSchema ReplyPacketSchema;


        /// <summary>
        /// 可收集多封郵件
        /// </summary>
        public List<ReplyMailAddPacket> ReplyMailAddPackets;

        /// <summary>
        /// 記錄已收到的封包
        /// 將封包類別與實例綁定，並存取之
        /// </summary>
        public Dictionary<Type, IPacketReadable> m_Packets = new Dictionary<Type, IPacketReadable>();

        /// <summary>
        /// 新增封包
        /// 若已經存在相同封包類型，則不作用
        /// </summary>
        /// <param name="packet">需要新增的封包</param>
        public bool Add(IPacketReadable packet)
        {
            if (packet != null && !m_Packets.ContainsKey(packet.GetType()))
            {
                // Keying by GetType() is what lets a later ReplyPacket<T> find the packet through
                // its own class.
                m_Packets.Add(packet.GetType(),packet);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 讀封包
        /// </summary>
        /// <typeparam name="T">封包類別</typeparam>
        /// <returns>若有傳回封包，若無則傳回null</returns>
        public T ReplyPacket<T>()
        {
            IPacketReadable packet;

            if(m_Packets.TryGetValue(typeof(T), out packet))
            {
                return (T)packet;
            }

            // For packet classes default(T) is null, which is why callers such as
            // GachaSystem.Process check Contains first.
            return default(T);
        }

        /// <summary>
        /// 檢查是否有指定的封包
        /// </summary>
        /// <typeparam name="T">封包類別</typeparam>
        /// <returns>若收到指定封包傳回true；否則false</returns>
        public bool Contains<T>()
        {
            return m_Packets.ContainsKey(typeof(T));
        }
    }
}
