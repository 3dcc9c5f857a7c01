// Game-server stand-in, part 2: level, gacha, mail, achievement, bonus, ad and collection state and the requests on them, and GM commands.
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// The state packets sent with the login reply.
		/// </summary>
		IEnumerable<PacketDataSchema> WorldStatePackets(Player player)
		{
			yield break;
		}

		/// <summary>
		/// The reply to one of this part's requests, or null when the request is not one of them.
		/// </summary>
		byte[] AnswerWorldPacket(Player player, PacketDataSchema request)
		{
			return null;
		}
	}
}
