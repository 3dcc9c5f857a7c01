/*
 * A plain container for three integer values, all zero until the caller assigns them.
 */
namespace GalriVo.Inverse
{
    public class BasicSkillFormulaData
    {
        public int CasterAbilityPoint;
        public int SkillCombo;
        public int Attack;

        public BasicSkillFormulaData()
        {
        }
    }

}
