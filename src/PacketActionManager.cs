namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Hands each replied packet group to the registered systems, higher priority first and, within
    /// one priority, in the order they registered.
    /// </summary>
    public class PacketActionManager
    {
        public const int Process_Priority_HIGH = 2;
        public const int Process_Priority_DEFAULT = 1;
        public const int Process_Priority_LOW = 0;

        static PacketActionManager m_Instance;

        List<IPacketProcessable> m_Systems = new List<IPacketProcessable>();

        public static PacketActionManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new PacketActionManager();
                }

                return m_Instance;
            }
        }

        public void Register(IPacketProcessable system)
        {
            if (system != null && !m_Systems.Contains(system))
            {
                m_Systems.Add(system);
            }
        }

        /// <summary>
        /// Systems whose engine object was destroyed are dropped instead of called.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            m_Systems.RemoveAll(system => system is UnityEngine.Object && (UnityEngine.Object)system == null);

            foreach (IPacketProcessable system in m_Systems.OrderByDescending(system => system.Priority).ToList())
            {
                system.Process(group);
            }
        }
    }
}
