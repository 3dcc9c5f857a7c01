// Game-server stand-in, part 1: the player's bag, team, store and stamina state and the requests on them.
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// The state packets sent with the login reply.
		/// </summary>
		IEnumerable<PacketDataSchema> BagStatePackets(Player player)
		{
			yield break;
		}

		/// <summary>
		/// The reply to one of this part's requests, or null when the request is not one of them.
		/// </summary>
		byte[] AnswerBagPacket(Player player, PacketDataSchema request)
		{
			return null;
		}
	}
}
