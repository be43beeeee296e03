/*
 * Unity component holding a public SavePrefs field, with no behaviour of its own.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using MyTools;

public class SaveSystem : MonoBehaviour {

	public SavePrefs prefs;

}
