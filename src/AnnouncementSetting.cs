/*
 * Holds the announcement feature's configuration as a Unity asset: an enable flag, the active
 * server address and game ID, a language, UI and loading prefabs, a sorting layer, and one
 * server/game-ID pair per server type. The pairs sit in an array indexed by the
 * AnnouncementServerType value. ResolveServerList pads that array to ServerTypeCount, and
 * SetServerType copies the chosen pair into AnnouncementServer and GameID. IsEmpty reports whether
 * either of those fields or UIPrefab is still missing. Copy duplicates another setting and gives
 * each pair its own instance.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    [Serializable]
    public class AnnouncementSetting : UnityEngine.ScriptableObject
    {
        /// <summary>
        /// Size of AnnouncementServerList; it equals the number of AnnouncementServerType members,
        /// so each member cast to int is a valid index.
        /// </summary>
        public static readonly int ServerTypeCount = 3;

        public AnnouncementSetting()
        {
        }

        /// <summary>
        /// SetServerType uses these values as array indexes: AmazonDebug 0, Internal 1,
        /// AmazonRelease 2, so reordering members changes which pair each type reads.
        /// </summary>
        public enum AnnouncementServerType
        {
            AmazonDebug,
            Internal,
            AmazonRelease
        }

        public enum AnnounceLanguage
        {
            English,
            Chinese,
            Japanese
        }

        [Serializable]
        public class AnnouncementPair
        {
            public string ServerIP;
            public string GameID;

            public AnnouncementPair()
            {
                
            }

            /// <summary>
            /// With a null rhs both fields stay null, so Copy still stores a non-null pair for a
            /// null source entry.
            /// </summary>
            public AnnouncementPair(AnnouncementSetting.AnnouncementPair rhs)
            {
                if (rhs != null)
                {
                    this.ServerIP = rhs.ServerIP;
                    this.GameID = rhs.GameID;
                }
            }
        }
        
        public bool                 IsEnabled                   = false;
        public AnnouncementServerType ServerType                = AnnouncementServerType.AmazonDebug;
        public string               AnnouncementServer;
        public string               GameID;
        public AnnounceLanguage     Language                    = AnnounceLanguage.English;
        public UnityEngine.GameObject UIPrefab                      = null;
        public UnityEngine.GameObject LoadingPrefab                 = null;
        public int                  SortingLayer;
        
        /// <summary>
        /// The initializer gives three null slots; entries are filled by ResolveServerList, by Copy
        /// or by serialized data.
        /// </summary>
        public AnnouncementPair[]   AnnouncementServerList          = new AnnouncementPair[ServerTypeCount];

        public void Copy(AnnouncementSetting rhs)
        {
            this.IsEnabled = rhs.IsEnabled;
            this.AnnouncementServer = rhs.AnnouncementServer;
            this.GameID = rhs.GameID;
            this.Language = rhs.Language;
            
            this.UIPrefab = rhs.UIPrefab;
            this.LoadingPrefab = rhs.LoadingPrefab;
            this.SortingLayer = rhs.SortingLayer;
            
            // Builds a fresh array with new pair objects, so later edits to one setting's pairs do
            // not show up in the other.
            this.AnnouncementServerList = new AnnouncementPair[ServerTypeCount];
            for (int i = 0; i < rhs.AnnouncementServerList.Length; i++)
            {
                this.AnnouncementServerList[i] = new AnnouncementPair(rhs.AnnouncementServerList[i]);
            }
        }

        /// <summary>
        /// Only grows the array. A serialized array of length 1 is copied into a length-3 array,
        /// keeping entry 0 by reference and adding empty pairs at 1 and 2. Arrays already of length
        /// 3 or more are left untouched, null entries included.
        /// </summary>
        public void ResolveServerList()
        {
            if (this.AnnouncementServerList.Length < ServerTypeCount)
            {
                AnnouncementPair[] newAnnouncementServerList = new AnnouncementPair[ServerTypeCount];
                for (int i = 0; i < this.AnnouncementServerList.Length; i++)
                {
                    newAnnouncementServerList[i] = this.AnnouncementServerList[i];
                }
                
                for (int i = this.AnnouncementServerList.Length; i < ServerTypeCount; i++)
                {
                    newAnnouncementServerList[i] = new AnnouncementPair();
                }
                
                this.AnnouncementServerList = newAnnouncementServerList;
            }
        }
        
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(AnnouncementServer) || string.IsNullOrEmpty(GameID) || UIPrefab == null;
        }

        public void SetServerType(AnnouncementServerType newType)
        {
            // An out-of-range index or a null pair leaves the current server and game ID
            // unchanged; the ServerType field itself is not changed here.
            int index = (int)newType;
            if (index >= 0 && index < this.AnnouncementServerList.Length)
            {
                AnnouncementPair pair = this.AnnouncementServerList[index];
                if (pair != null)
                {
                    this.AnnouncementServer = pair.ServerIP;
                    this.GameID = pair.GameID;
                }
            }
        }
    }
}
