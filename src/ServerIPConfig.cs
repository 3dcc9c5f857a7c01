/*
 * The static address properties look up the current entry on every read, so a change of key takes
 * effect at once. The two type properties are instance members, but they parse the static
 * CurrentKey or rebuild it. Setting them on any instance therefore switches servers for the whole
 * program.
 */
namespace GalriVo.Inverse
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// The servers of each server type and patch type, read from the settings file
    /// Resources/ServerIPConfig.json. The servers in use are named by CurrentKey,
    /// "ServerType.PatchType", which starts as the file's DefaultKey.
    /// </summary>
    public class ServerIPConfig
    {
        public enum ServerType
        {
            Amazon_Debug,
            Internal,
            Amazon_Release,
        }

        public enum PatchType
        {
            Design,
            Release,
            PT_None,
        }

        public class Server
        {
            public string GameServerIP;
            public string GameServerName;
            public string EditorServerIP;
            public int PatchVersion;
        }

        /// <summary>
        /// This runs when the class is first used. A missing asset or unparsable JSON makes the
        /// type initialiser throw, and the class stays unusable after that.
        /// </summary>
        public static readonly ServerIPConfig Instance = JsonConvert.DeserializeObject<ServerIPConfig>(Resources.Load<TextAsset>("ServerIPConfig").text);

        /// <summary>
        /// Static initialisers run in textual order, so this must stay below Instance, or
        /// DefaultKey would be read from a null Instance.
        /// </summary>
        public static string CurrentKey = Instance.DefaultKey;

        public string DefaultKey;
        public Dictionary<string, Server> Servers = new Dictionary<string, Server>();

        public static string GameServerIP { get { return Current.GameServerIP; } }
        public static string GameServerName { get { return Current.GameServerName; } }
        public static string EditorServerIP { get { return Current.EditorServerIP; } }
        public static int PatchVersion { get { return Current.PatchVersion; } }

        public ServerType CurrentServerType
        {
            // For example, "Internal.Release" splits into "Internal", which parses to
            // ServerType.Internal. A part that is not an enum name makes Enum.Parse throw.
            get { return (ServerType)Enum.Parse(typeof(ServerType), CurrentKey.Split('.')[0]); }
            // The other half is read back before the key is rebuilt: setting Amazon_Debug while
            // the key is "Internal.Design" gives "Amazon_Debug.Design".
            set { CurrentKey = Key(value, CurrentPatchType); }
        }

        public PatchType CurrentPatchType
        {
            get { return (PatchType)Enum.Parse(typeof(PatchType), CurrentKey.Split('.')[1]); }
            set { CurrentKey = Key(CurrentServerType, value); }
        }

        public bool Contains(ServerType serverType, PatchType patchType)
        {
            return Servers.ContainsKey(Key(serverType, patchType));
        }

        static string Key(ServerType serverType, PatchType patchType)
        {
            return serverType + "." + patchType;
        }

        /// <summary>
        /// A key the file does not name has no servers: every address is null.
        /// </summary>
        static Server Current
        {
            get
            {
                Server server;
                Instance.Servers.TryGetValue(CurrentKey, out server);
                return server ?? new Server();
            }
        }
    }
}
