namespace GalriVo.Inverse
{
    /// <summary>
    /// Equipment item types: type 1 goes in equipment slot 0 (weapon), type 2 in slot 1 (armour).
    /// </summary>
    public enum EquipType
    {
        EquipType1 = 1,
        EquipType2 = 2,
    }
}
