// Game-server stand-in: the content patch service (the manifest and packs the client downloads).
using System.Net;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// The body answering the request, or null when the request is not for this service.
		/// </summary>
		byte[] AnswerContent(HttpListenerRequest request)
		{
			return null;
		}
	}
}
