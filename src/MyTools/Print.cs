/*
 * Logging helpers whose Log and LogError methods do nothing with their input.
 */
using UnityEngine;


namespace MyTools
{
	public class Print : MonoBehaviour 
	{
		public static void LogError(string info)
		{
		}

		public static void Log(string info)
		{
		}
	}
}
