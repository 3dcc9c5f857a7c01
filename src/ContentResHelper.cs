/*
 * Small data holders. ResourceDef carries a resource key for multi-resource loads. ImageHandler
 * pairs a UI Image with an optional callback, and the load manager uses it as a request's source
 * to tell which Image a pending load will fill.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GalriVo.Inverse
{
	public class ResourceDef
	{
		public string		ResourceKey;		
		
		public ResourceDef( string resourceKey ) {
			ResourceKey = resourceKey;
		}	
		public ResourceDef( int contentID, int contentType, string resourceName ) {
			ResourceKey = ContentHelper.GetResourceKey (contentID, contentType, resourceName);
		}
	}
	
	public class ImageHandler
	{
		public Image					image;
		public System.Action<Image>		handler;
		public ImageHandler() {
			image	= null;
			handler	= null;
		}
	}
}
