/*
 * Caches Resources.Load results by path, so repeated loads return the stored object; a failed load
 * is not cached and is tried again next time, and ClearBuffer empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ResourceManager : MyTools.MonoSingleton<ResourceManager> {
	private UnityEngine.Object obj;
	private Dictionary<string , UnityEngine.Object> resourcesBuffers = new Dictionary<string , UnityEngine.Object>();
    public T Load<T>(string path) where T:UnityEngine.Object
    {
		 if (resourcesBuffers.ContainsKey(path))
		 {
			 // The key ignores T, so a path cached under another type gives null here.
			 return resourcesBuffers[path] as T;
		 }
		 
		 obj = null;
		 if ((obj = Resources.Load<T>(path)) != null)
		 {
			resourcesBuffers.Add(path , obj);
		 }
		 
		 return obj as T;
    }
	
	public void ClearBuffer()
	{
		resourcesBuffers.Clear();
	}
}
