/*
 * Gathers resource keys, requests each one from the shared load manager, and calls one handler
 * once as many results have arrived as keys were added. Keys are collected with Add, then Go
 * starts every request together. Go passes this loader as the callback source, so the one shared
 * callback can find its lists. Results are appended in the order they complete, not in key order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SimpleJSON;
using SerializableDynamicObject;

namespace GalriVo.Inverse
{
	public class ContentMultiResLoader
	{
		public List<string>				WaitResources;
		public List<ContentResource>	LoadedResources;
		public MessageHandler<List<ContentResource>>	HandleMultiLoadComplete;
		
		
		public ContentMultiResLoader()
		{
			WaitResources		= new List<string>();
			LoadedResources 	= new List<ContentResource>();
		}
		
		public void Add( string resourceKey )
		{
			WaitResources.Add(resourceKey);
		}
		/// <summary>
		/// Builds the same id, type and name key form that the load manager parses, so both
		/// overloads feed one list.
		/// </summary>
		public void Add( int contentID, int contentType, string resourceName )
		{
			string resourceKey = ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			Add(resourceKey);
		}	
		public void Go( System.Action<List<ContentResource>> handleLoadComplete )
		{
            MessageHandler<List<ContentResource>> handler = null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<List<ContentResource>>(handleLoadComplete);
            }
			Go(handler);
		}
		public void Go( System.Action<List<ContentResource>, object> handleLoadComplete, object source=null )
		{
            MessageHandler<List<ContentResource>> handler = null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<List<ContentResource>>(handleLoadComplete, source);
            }
            Go(handler);
		}
		public void Go( MessageHandler<List<ContentResource>> handler )
		{
			// Stored before any request starts, because a cached resource is delivered
			// synchronously inside Load and can complete the set before the loop ends.
			HandleMultiLoadComplete	= handler;			
			foreach( string resourceKey in WaitResources ){
				ContentResLoadManager.Instance.Load(resourceKey, delegate(ContentResource resource, object source) { 
					ContentMultiResLoader multiLoader = (ContentMultiResLoader)source; 					
					multiLoader.LoadedResources.Add(resource);				
					
					// With three keys the handler fires on the third arrival, and a null result
					// still counts toward the total; with no keys added it never fires.
					if( multiLoader.LoadedResources.Count >= multiLoader.WaitResources.Count ){
						if( multiLoader.HandleMultiLoadComplete != null ){
							multiLoader.HandleMultiLoadComplete.Notify(multiLoader.LoadedResources);
						}
					}	
				}, this);
			}			
		}
	}
}
