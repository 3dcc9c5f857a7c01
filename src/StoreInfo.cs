namespace GalriVo.Inverse
{
    /// <summary>
    /// Holds requirement data only; the fields are protected and the class has no members of its
    /// own that read them.
    /// </summary>
    public class StoreInfo
    {
        #region Member Variables
        protected string m_Name;
        protected string m_StoreType;
        protected int m_RequiredID;     // The required item ID, ex: Bag ID
        protected int m_RequiredNumber; // The required item number, ex: 300 for 300 heros
        #endregion

        public StoreInfo()
        {
        }
    }
}
