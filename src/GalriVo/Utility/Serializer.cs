/*
 * Wraps protobuf-net to turn an object into a byte array and back, reporting deserialization
 * failures instead of throwing them.
 */
using System.IO; 
using System;
using ProtoBuf;
using UnityEngine;

namespace GalriVo.Utility
{
	public class Serializer
	{
		public Serializer ()
		{
		}

		public static byte[] Serialize<T>(T instance)
		{
			MemoryStream stream = new MemoryStream();
			ProtoBuf.Serializer.Serialize(stream, instance);
			return stream.ToArray();
		}

        /// <summary>
        /// Any exception, including one from a null content array, is passed to errorCallback if
        /// given and logged as a warning otherwise, and the caller receives default(T), which is
        /// null for reference types.
        /// </summary>
        public static T Deserialize<T>(byte[] content, System.Action<String> errorCallback = null)
        {
			try
			{
            	MemoryStream stream = new MemoryStream(content);
            	return ProtoBuf.Serializer.Deserialize<T>(stream);
			}
			catch(Exception e)
			{
                if (errorCallback != null)
                {
                    errorCallback(e.Message);
                }
                else
                {
                    Debug.LogWarning(String.Format("Unable to deserialize {0} : {1}", typeof(T).ToString(), e.Message));
                }

				return default(T);
			}
        }
	}
}
