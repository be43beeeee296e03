/*
 * Holds tunable gameplay numbers, such as stat tick delays and amounts, eating and drinking
 * rewards, level data and terrain size, as a singleton component that is kept across scene loads.
 */
using UnityEngine;

public class Constants : MyTools.MonoSingleton<Constants> 
{
	[System.Serializable]
	public class ObjectInfo
	{
		public string name;
		public Sprite icon;
	}
	
	public float healthDelay = 1f;
	public float hungerDelay = 1f;
	public float thirstDelay = 1f;
	public float staminaDelay = 1f;
	
	public float healthDescreaseByHunger = 0.02f;
	public float healthDescreaseByThirst = 0.02f;
	
	public int hungerDescreaseBy = 1;
	public int thirstDescreaseBy = 3;
	public int staminaDescreaseBy = 10;
	public int staminaIncreaseBy = 5;
	
	public int ThirstByDrink = 30;
	public int XpByDrink = 10;
	
	public int HungerByEat = 20;
	public int XpByEat = 10;
	
	public int PowerDamage = 1000;
	
	public int recoverFromRedMushroom;
	public int recoverFromBlueMushroom;
	public int recoverFromGreenMushroom;
	
	public Level[] levels;
	
	public float terrainWidth = 800f;
	public float terrainLength = 800f;
	
	/// <summary>
	/// Sizes UserPrefs.kill_num_array, whose Load reads one objectsname entry per slot, so
	/// objectsname needs at least this many entries.
	/// </summary>
	public int enemyKinds = 9;
	public ObjectInfo[] objectsname;
	
	void Awake()
	{
		// A copy whose Awake runs while another exists destroys its own object, so only the first
		// one persists.
		if (FindObjectsOfType<Constants>().Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
