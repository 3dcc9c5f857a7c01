/*
 * Builds request 0x2000, which upgrades one base equipment GUID using a list of material GUIDs.
 * Both are copied into the schema at construction.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class RequestUpgradeEquipment : RequestPacket
    {
        RequestUpgradeEquipmentSchema m_Data = new RequestUpgradeEquipmentSchema();

        public RequestUpgradeEquipment(UInt64 equipmentGUID, List<UInt64> upgradeMaterialGUIDs)
        {
            m_Data.BaseEquipmentGUID = equipmentGUID;
            // Materials keep the caller's order and any duplicates. A null list fails here, and an
            // empty list sends no materials.
            for (int i = 0; i < upgradeMaterialGUIDs.Count; i++)
            {
                m_Data.UpgradeMaterialList.Add(upgradeMaterialGUIDs[i]);
            }
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestUpgradeEquipmentSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x2000;
        }
    }
}
