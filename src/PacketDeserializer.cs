namespace GalriVo.Inverse
{
    /// <summary>
    /// Shared reply base: subclasses supply only the packet number, while the schema type comes
    /// from T.
    /// </summary>
    public abstract class PacketDeserializer<T> : IPacketReadable
    {
        /// <summary>
        /// 받은 데이터가 해당 스키마 
        /// </summary>
        public T Data;
        
        public abstract uint PacketID();

        protected PacketDeserializer()
        {
        }

        /// <summary>
        /// Deserialized object data stored
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<T>(data);

            // Casting to object allows the null check for any T; a value-type T is never null, so
            // it always succeeds.
            return ((object)Data != null);
        }

        /// <summary>
        /// Packet collect method to delivery general ServerRepliedPacketGroup
        /// </summary>
        /// <param name="group">Packet queue of this frame</param>
        public virtual void Collect(ServerRepliedPacketGroup group)
        {
            // A null group drops the packet; subclasses may override to route it differently.
            if (null != group)
                group.Add(this);
        }
    }
}
