using UnityEngine;

namespace MyTools
{
	/// <summary>
	/// Returns the scene's T. The object is found once, inactive ones included, so it is still
	/// reached after it deactivates itself; a destroyed one is looked up again.
	/// </summary>
	public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		private static T mInstance;

		/// <summary>
		/// Same as Instance(), for callers that read it as a member.
		/// </summary>
		public static T instance
		{
			get { return Instance(); }
		}

		public static T Instance()
		{
			if (mInstance == null)
			{
				T[] all = Resources.FindObjectsOfTypeAll<T>();
				mInstance = all.Length > 0 ? all[0] : null;
			}
			return mInstance;
		}
	}
}
