/*
 * Holds one reward's type, ID and quantity, copied from a reward schema.
 */
namespace GalriVo.Inverse {
	public class RewardInfo {
		public enum RewardType {
			/// <summary>
			/// Numbering starts at 1, so schema Type 3 casts to Crystal.
			/// </summary>
			Equipment = 1,
			HeroClass,
			Crystal,
			GachaTicket,
			Hero,
			Coins,
			Experience,
			Stamina
		};

		public RewardType RewardTypeObject;
		public int ID;
		public int Quantity;

		public RewardInfo() {
		}

		public RewardInfo(RewardItemDataSchema schema) {
			RewardTypeObject = (RewardType)schema.Type;
			ID = schema.ID;
			Quantity = schema.Qty;
		}
	}
}
