// Game-server stand-in: answers the game's requests on 127.0.0.1 with the reply packets its readers expect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using GalriVo.Inverse;
using GalriVo.Utility;
using Newtonsoft.Json;

namespace GameServerStandIn
{
	/// <summary>
	/// The game-server stand-in. Keeps players in memory and answers Login, NewPlayer, Inherit and
	/// the packets the jobs need; requests and replies are the {"d1","d2"} form of ClientRequester.
	/// It does not play the game's rules.
	/// </summary>
	public partial class GameServer : IDisposable
	{
		// error codes the client tells apart (ServerConnection)
		public const int ERR_UNKNOWN = 3, FAILED_TO_LOGIN = 0x103, DEVICE_CHANGED = 0x106, NO_PLAYER_DATA_IN_DATABASE = 0x109;

		partial class Player
		{
			public PlayerInfoSchema Info;
			public string PrivateCode;
			public string InheritCode;
			public int SessionID;
		}

		readonly HttpListener m_Listener = new HttpListener();
		readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
		readonly HashSet<string> m_MovedPrivateIDs = new HashSet<string>();
		readonly Random m_Random = new Random();
		int m_LastSessionID;

		/// <summary>
		/// The server is down for maintenance (set by the host's part): every game request is answered
		/// with the maintenance notice (NOTIFY_GAME_MAINTENANCE) alone.
		/// </summary>
		public bool Maintenance;

		/// <summary>
		/// Listens on the port of the game server address in ServerIPConfig.
		/// </summary>
		public GameServer() : this(int.Parse(ServerIPConfig.GameServerIP.Split(':')[1]))
		{
		}

		public GameServer(int port)
		{
			m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			m_Listener.Start();
			System.Threading.Tasks.Task.Run(Listen);
		}

		public void Dispose()
		{
			m_Listener.Close();
		}

		/// <summary>
		/// One request at a time, so the players need no lock.
		/// </summary>
		void Listen()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = m_Listener.GetContext(); }
				catch (Exception) { return; }

				if (AnswerOtherService(context))
					continue;

				byte[] reply;
				try
				{
					ClientInterpreter request = new ClientInterpreter(new StreamReader(context.Request.InputStream).ReadToEnd(), ClientRequester.PRIVATE_KEY);
					reply = request.IsValid ? Reply(context.Request.Url.AbsolutePath.Trim('/'), request.DecryptedBytesArray) : Error(ERR_UNKNOWN, "not a request");
				}
				catch (Exception e)
				{
					reply = Error(ERR_UNKNOWN, e.Message);
				}

				byte[] iv = Guid.NewGuid().ToByteArray();
				string json = JsonConvert.SerializeObject(new Dictionary<string, string> {
					{ "d1", Convert.ToBase64String(iv) },
					{ "d2", Base64Plus.ToBase64Encrypted(reply, ClientRequester.PRIVATE_KEY, iv) } });
				byte[] body = Encoding.UTF8.GetBytes(json);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// The services beside the game's packets (the content patch, the announcements): true when one answered.
		/// </summary>
		bool AnswerOtherService(HttpListenerContext context)
		{
			byte[] body = AnswerContent(context.Request) ?? AnswerAnnouncement(context.Request);
			if (body == null)
				return false;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			return true;
		}

		byte[] Reply(string key, byte[] data)
		{
			if (Maintenance)
				return Serializer.Serialize(new ReplyPacketSchema { ServerTime = Now, ServerPackets = { Packet(0x10000001, new ReplyMaintenanceSchema()) } });
			switch (key)
			{
			case "NewPlayer":
				return NewPlayer(Serializer.Deserialize<RequestCreateNewAccountSchema>(data));
			case "Login":
				return Login(Serializer.Deserialize<RequestLoginSchema>(data));
			case "Inherit":
				return Inherit(Serializer.Deserialize<RequestInheritAccountSchema>(data));
			case "Packet":
				return AnswerPacket(Serializer.Deserialize<ReplyPacketSchema>(data));
			}
			return Error(ERR_UNKNOWN, "unknown request " + key);
		}

		byte[] NewPlayer(RequestCreateNewAccountSchema request)
		{
			Player player = new Player { PrivateCode = NewCode(32) };
			player.Info = new PlayerInfoSchema {
				PrivateID = Guid.NewGuid().ToString(),
				PlayerID = m_Random.Next(100000000, 1000000000).ToString(),
				Name = request.Name,
				Level = 1,
				MaxStamina = 100,
				Stamina = 100,
				StaminaRecoverTime = Now };
			m_Players[player.Info.PrivateID] = player;
			return Packets(player, LoginPackets(player).Append(DeviceCodeReply(player)).ToArray());
		}

		byte[] Login(RequestLoginSchema request)
		{
			Player player;
			byte[] error = Find(request.PrivateID, out player);
			if (error != null)
				return error;
			if (request.PrivateCode != player.PrivateCode)
				return Error(FAILED_TO_LOGIN, "wrong device code");
			return Packets(player, LoginPackets(player));
		}

		/// <summary>
		/// Moves the player to the new device: a new private ID and device code; the old private ID
		/// gets DEVICE_CHANGED from then on.
		/// </summary>
		byte[] Inherit(RequestInheritAccountSchema request)
		{
			Player player = m_Players.Values.FirstOrDefault(p => p.Info.PlayerID == request.PlayerID && p.InheritCode != null && p.InheritCode == request.InheritCode);
			if (player == null)
				return Error(FAILED_TO_LOGIN, "wrong player ID or inherit code");

			m_Players.Remove(player.Info.PrivateID);
			m_MovedPrivateIDs.Add(player.Info.PrivateID);
			player.Info.PrivateID = Guid.NewGuid().ToString();
			player.PrivateCode = NewCode(32);
			player.InheritCode = null;
			m_Players[player.Info.PrivateID] = player;
			return Packets(player, DeviceCodeReply(player));
		}

		byte[] AnswerPacket(ReplyPacketSchema envelope)
		{
			Player player;
			byte[] error = Find(envelope.PrivateID, out player);
			if (error != null)
				return error;

			switch (envelope.ServerPackets.Count > 0 ? envelope.ServerPackets[0].PacketID : 0)
			{
			case 0x0107: // sync time: the reply's ServerTime is the answer
				return Packets(player);
			case 0x0104: // change device code
				player.InheritCode = NewCode(8);
				return Packets(player, Packet(0x10000104, new ReplyInheritCodeSchema { InheritCode = player.InheritCode, RemainTime = 86400 }));
			case 0x0400: // bag info
				return Packets(player, BagPacket(player));
			}
			PacketDataSchema request = envelope.ServerPackets[0];
			return AnswerBagPacket(player, request) ?? AnswerWorldPacket(player, request) ?? Error(ERR_UNKNOWN, "unhandled packet");
		}

		byte[] Find(string privateID, out Player player)
		{
			player = null;
			if (m_MovedPrivateIDs.Contains(privateID))
				return Error(DEVICE_CHANGED, "the player moved to another device");
			return m_Players.TryGetValue(privateID, out player) ? null : Error(NO_PLAYER_DATA_IN_DATABASE, "no player " + privateID);
		}

		PacketDataSchema LoginReply(Player player)
		{
			player.SessionID = ++m_LastSessionID;
			return Packet(0x10000101, new ReplyLoginSchema { SessionID = player.SessionID, PlayerInfo = player.Info });
		}

		/// <summary>
		/// The login reply and the state packets the systems start from.
		/// </summary>
		PacketDataSchema[] LoginPackets(Player player)
		{
			return new[] { LoginReply(player) }.Concat(BagStatePackets(player)).Concat(WorldStatePackets(player)).ToArray();
		}

		PacketDataSchema DeviceCodeReply(Player player)
		{
			return Packet(0x10000105, new ReplyPrivateCodeSchema {
				PrivateCode = player.PrivateCode,
				PrivateID = player.Info.PrivateID,
				AccountID = player.Info.AccountID,
				AccPrivateID = player.Info.AccPrivateID });
		}

		static PacketDataSchema Packet<T>(uint id, T data)
		{
			return new PacketDataSchema { PacketID = id, PacketData = Serializer.Serialize(data) };
		}

		static byte[] Packets(Player player, params PacketDataSchema[] packets)
		{
			ReplyPacketSchema reply = new ReplyPacketSchema { PrivateID = player.Info.PrivateID, PlayerID = player.Info.PlayerID, ServerTime = Now };
			reply.ServerPackets.AddRange(packets);
			return Serializer.Serialize(reply);
		}

		// The client reads ErrorMsg as a text key (none: the code's own text), so the reason is not sent.
		static byte[] Error(int id, string reason)
		{
			return Serializer.Serialize(new ErrorReturn { ErrorID = id });
		}

		/// <summary>
		/// The form of every time the server sends and reads back.
		/// </summary>
		const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		static string Now
		{
			get { return DateTime.UtcNow.ToString(TIME_FORMAT); }
		}

		static DateTime ParseTime(string time)
		{
			return DateTime.ParseExact(time, TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
		}

		static string NewCode(int length)
		{
			return Guid.NewGuid().ToString("N").ToUpperInvariant().Substring(0, length);
		}
	}
}
