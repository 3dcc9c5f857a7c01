/*
 * Static helpers for list bounds checks, cutting sprites out of a texture atlas described by JSON,
 * loading JSON config files from Resources, and detecting screen shape. The sprite helper reads
 * rectangles measured from the top left, converts them to Unity's bottom-left origin, and caches
 * each Sprite under the JSON text joined with the sprite name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GalriVo
{
	using Newtonsoft.Json;
	public class CommonUtility
	{
		
		public CommonUtility()
		{
			
		}
		
        /// <summary>
        /// These structs mirror the atlas JSON: frames maps a sprite name to its rectangle and
        /// flags. Newtonsoft fills them by matching field names to the JSON keys.
        /// </summary>
        private struct SRect
        {
            public float x;
            public float y;
            public float w;
            public float h;
        }

        private struct SDetails
        {
            public SRect frame;
            public bool rotated;
            public bool trimmed;
        }

        private struct SFrame
        {
            public Dictionary<string, SDetails> frames;
        } 
        
        /// <summary>
        /// The key is the whole JSON string plus the sprite name. Entries are never removed, so
        /// each sprite stays referenced for as long as the class is loaded.
        /// </summary>
        private static Dictionary<string, Sprite> GetSpriteDictionary = new Dictionary<string, Sprite>();
        public static bool CheckListItemValid<T>(List<T> list, int index)
		{
			bool result = false;
			// A null element counts as invalid, just like an index out of range.
			if (list != null && index >= 0 && index < list.Count && list[index] != null)
			{
				result = true;
			}
			return result;
		}

        public static Sprite GetSpriteFromTextureJsonByName(Texture2D texture, string jsonString, string name)
        {
            string key = jsonString + name;
            // The cache is checked before the argument checks, so a cached sprite is returned even
            // if texture is now null.
            if (GetSpriteDictionary.ContainsKey(key))
            {
                return GetSpriteDictionary[key];
            }
            
            if (texture == null || string.IsNullOrEmpty(jsonString) || string.IsNullOrEmpty(name))
            {
                return null;
            }

            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<SFrame>(jsonString);
            
            // A name missing from frames makes the indexer throw KeyNotFoundException.
            var detailData = data.frames[name];
            
            float x = 0f;
            float y = 0f;
            float width = 0f;
            float height = 0f;
            if (detailData.rotated == true)      // rotated, which mean it turn 90 degree to CCW, we have to turn it back
            {
                x = detailData.frame.x;
                // Rotated frames swap width and height. With frame y 10, w 40 and h 20 on a
                // 256-high texture, the result is rect y 256-10-40 = 206, width 20 and height 40.
                y = texture.height - detailData.frame.y - detailData.frame.w;
                width = detailData.frame.h;
                height = detailData.frame.w;
            }
            else
            {
                x = detailData.frame.x;
                // Flips the y coordinate to a bottom-left origin: y 10 and h 20 on a 256-high
                // texture give 226.
                y = texture.height - detailData.frame.y - detailData.frame.h;
                width = detailData.frame.w;
                height = detailData.frame.h;
            }
            
            Sprite sprite = Sprite.Create(texture, new Rect(x, y, width, height), new Vector2( 0.5f, 0.5f));
            GetSpriteDictionary.Add(key, sprite);
            return sprite;
        }

        public static T DeserializeConfigFile<T>(string fileName) where T : class
        {
            try
            {
                // fileName is a Resources path without an extension. A missing asset or a parse
                // error yields null.
                TextAsset file = Resources.Load<TextAsset>(fileName);
                if (null != file)
                {
                    var content = JsonConvert.DeserializeObject<T>(file.text);
                    return content;
                }
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("PrototypeSystem:Deserialize Error: {0}", e.ToString()));
            }
            return null;
        }

        // The device has a screen aspect ratio with height to width lower than 16:9
        // Either it's the long one like the bar phone (the 16:9 is with the status bar) 18:9 iPhone X 19:9 etc
        // OR it is the wider one like all iPads (due to vertical scaling there is vertical letterboxing across the whole screen)
        // 16 / 9 = 0.56
        public static bool IsLowerScreenAspectRatio()
        {
            string deviceModel = SystemInfo.deviceModel;
            // Width divided by height: a portrait 1080x1920 screen gives 0.5625, which is not
            // below 0.56, so it returns false. The two device model strings return true whatever
            // the ratio.
            float screenAspectRation = Screen.width / (float)Screen.height;
            if (deviceModel == "iPhone10,3" || deviceModel == "iPhone10,6" || screenAspectRation < 0.56f) 
            {
               return true;
            }
            return false;
        }
	}
}
