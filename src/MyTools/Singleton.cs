/*
 * Lazy generic singleton for plain classes: the first Instance call finds T's parameterless
 * non-public constructor by reflection, invokes it and caches the object, or throws if there is
 * none.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace MyTools
{
	public abstract class Singleton<T> where T : Singleton<T>
	{
		protected static T instance;

		public static T Instance()
		{
			if(instance == null)
			{
                ConstructorInfo[] ctors = typeof(T).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance);
                ConstructorInfo ctor = Array.Find(ctors, c => c.GetParameters().Length == 0);
				
                if (ctor == null) 
				{
					throw new Exception("Non-public ctor() not found!");
				}
				
                instance = ctor.Invoke(null) as T;
            }
			return instance;
        }
    }
}
