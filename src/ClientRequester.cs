namespace GalriVo.Inverse
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using GalriVo.Utility;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// One keyed request to the server. MakeRequest posts {"d1": Base64 IV, "d2": the request data
    /// encrypted by Base64Plus} to http://[service address]/[request key]?code=[request code]; the
    /// reply has the same form and holds a ReplyPacketSchema, or an ErrorReturn when the server
    /// refuses the request. WaitForReply is polled once per frame until the status leaves
    /// WaitingForReply; the events are raised from it once.
    /// </summary>
    public class ClientRequester
    {
        public enum Status
        {
            Idle,
            WaitingForReply,
            Success,
            Failure,
            TimeOut,
            Maintenance,
        }

        /// <summary>
        /// Lets requesters name the patch type without its owner, as RequestLogin does.
        /// </summary>
        protected static class PatchType
        {
            public const ServerIPConfig.PatchType PT_None = ServerIPConfig.PatchType.PT_None;
        }

        // Errors found by the client itself; the server's own codes are positive.
        public static readonly int REQUEST_ERROR_ON_CONNECTION = -1;
        public static readonly int REQUEST_ERROR_ON_SERVER_REPLY = -2;
        public static readonly int REQUEST_ERROR_ON_TIMEOUT = -3;
        public static readonly int REQUEST_ERROR_ON_EMPTY_REPLY = -4;

        public static string SERVICE_LOGIN_IP = ServerIPConfig.GameServerIP;
        public static string SERVICE_SERVER_IP = ServerIPConfig.GameServerIP;
        public static string SERVICE_SERVER_NAME = ServerIPConfig.GameServerName;

        /// <summary>
        /// Key shared with the server for both directions of Base64Plus.
        /// </summary>
        public static readonly byte[] PRIVATE_KEY = Encoding.UTF8.GetBytes("GalriVo.Inverse.ClientRequester");

        /// <summary>
        /// Seconds of real time a request may wait for its reply.
        /// </summary>
        public static float TimeOutSeconds = 30f;

        public event Action<ServerRepliedPacketGroup> OnSuccess;
        public event Action<int, string> OnFailure;
        public event Action OnTimeOut;
        public event Action OnMaintenance;

        /// <summary>
        /// Packets of the last reply, or null before one arrives.
        /// </summary>
        public ServerRepliedPacketGroup RepliedPacketGroup { get; private set; }

        /// <summary>
        /// Numbers each request; sent with it so the server can tell a resent request.
        /// </summary>
        protected int m_CurrentRequestCode;

        string m_ServiceIP;
        Status m_Status = Status.Idle;
        WWW m_WWW;
        DateTime m_SentTime;
        ClientInterpreter m_Interpreter;

        static int s_RequestCode;
        static ILookup<uint, Type> s_Readers;

        /// <summary>
        /// Sends to SERVICE_SERVER_IP as it is when the request is made.
        /// </summary>
        public ClientRequester()
        {
        }

        public ClientRequester(string serviceIP)
        {
            m_ServiceIP = serviceIP;
        }

        /// <summary>
        /// Moves the game service to "ip:port", e.g. when the login reply redirects it.
        /// </summary>
        public static void ChangeServerIP(string ip)
        {
            SERVICE_SERVER_IP = ip;
        }

        public void MakeRequest()
        {
            m_CurrentRequestCode = ++s_RequestCode;
            byte[] data = GetRequestData() ?? new byte[0];
            byte[] iv = Guid.NewGuid().ToByteArray();
            string body = JsonConvert.SerializeObject(new Dictionary<string, string> {
                { "d1", Convert.ToBase64String(iv) },
                { "d2", Base64Plus.ToBase64Encrypted(data, PRIVATE_KEY, iv) } });
            string url = string.Format("http://{0}/{1}?code={2}", m_ServiceIP ?? SERVICE_SERVER_IP, GetRequestKey(), m_CurrentRequestCode);

            m_WWW = new WWW(url, Encoding.UTF8.GetBytes(body), new Dictionary<string, string> { { "Content-Type", "application/json" } });
            m_SentTime = DateTime.UtcNow;
            m_Status = Status.WaitingForReply;
            RepliedPacketGroup = null;

            ClientRequestManager.Instance.MakeRequest(this);
        }

        /// <summary>
        /// One polling step: reads the reply once it has come, or gives up after TimeOutSeconds.
        /// </summary>
        public Status WaitForReply()
        {
            if (m_Status == Status.WaitingForReply)
            {
                if (m_WWW.isDone)
                {
                    ReadReply();
                }
                else if ((DateTime.UtcNow - m_SentTime).TotalSeconds > TimeOutSeconds)
                {
                    m_Status = Status.TimeOut;
                    if (OnTimeOut != null)
                        OnTimeOut();
                }
            }

            return m_Status;
        }

        protected virtual byte[] GetRequestData()
        {
            return new byte[0];
        }

        protected virtual string GetRequestKey()
        {
            return string.Empty;
        }

        /// <summary>
        /// The server sends an ErrorReturn in place of the packet schema when it refuses a request,
        /// so an error is only looked for when the reply is not a packet schema.
        /// </summary>
        protected virtual bool ContainsError(ReplyPacketSchema packetSchema, out ErrorReturn errorRet)
        {
            int id;
            string message;
            errorRet = null;

            if (packetSchema == null && m_Interpreter.ContainsError(out id, out message))
            {
                errorRet = new ErrorReturn { ErrorID = id, ErrorMsg = message };
            }

            return errorRet != null;
        }

        void ReadReply()
        {
            if (!string.IsNullOrEmpty(m_WWW.error))
            {
                Debug.LogWarning("Request failed: " + m_WWW.error);
                Fail(REQUEST_ERROR_ON_CONNECTION, string.Empty);
                return;
            }

            string text = m_WWW.text;
            if (string.IsNullOrEmpty(text))
            {
                Fail(REQUEST_ERROR_ON_EMPTY_REPLY, string.Empty);
                return;
            }

            try
            {
                m_Interpreter = new ClientInterpreter(text, PRIVATE_KEY);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Unreadable reply: " + e.Message);
                Fail(REQUEST_ERROR_ON_SERVER_REPLY, string.Empty);
                return;
            }

            if (!m_Interpreter.IsValid)
            {
                Debug.LogWarning("Unreadable reply: " + text);
                Fail(REQUEST_ERROR_ON_SERVER_REPLY, string.Empty);
                return;
            }

            ReplyPacketSchema schema = Serializer.Deserialize<ReplyPacketSchema>(m_Interpreter.DecryptedBytesArray, (message) => { });
            ErrorReturn error;
            if (ContainsError(schema, out error))
            {
                Fail(error.ErrorID, error.ErrorMsg);
                return;
            }

            ServerRepliedPacketGroup group = new ServerRepliedPacketGroup();
            group.ReplyPacketSchema = schema;
            if (schema != null)
            {
                foreach (PacketDataSchema packet in schema.ServerPackets)
                {
                    foreach (Type readerType in Readers[packet.PacketID])
                    {
                        IPacketReadable reader = (IPacketReadable)Activator.CreateInstance(readerType);
                        if (reader.Deserialize(packet.PacketData ?? new byte[0]))
                        {
                            reader.Collect(group);
                        }
                    }
                }

                PacketActionManager.Instance.Process(group);
            }

            RepliedPacketGroup = group;
            if (group.Contains<ReplyMaintenancePacket>())
            {
                m_Status = Status.Maintenance;
                if (OnMaintenance != null)
                    OnMaintenance();
            }
            else
            {
                m_Status = Status.Success;
                if (OnSuccess != null)
                    OnSuccess(group);
            }
        }

        void Fail(int errorID, string errorMessage)
        {
            m_Status = Status.Failure;
            if (OnFailure != null)
                OnFailure(errorID, errorMessage);
        }

        /// <summary>
        /// The [ServerReply] readers of this assembly by the packet ID they read.
        /// </summary>
        static ILookup<uint, Type> Readers
        {
            get
            {
                if (s_Readers == null)
                {
                    s_Readers = typeof(ClientRequester).Assembly.GetTypes()
                        .Where(t => !t.IsAbstract && typeof(IPacketReadable).IsAssignableFrom(t) && t.IsDefined(typeof(ServerReplyAttribute), true))
                        .ToLookup(t => ((IPacketReadable)Activator.CreateInstance(t)).PacketID());
                }

                return s_Readers;
            }
        }
    }
}
