/*
 * Keeps trial progress in PlayerPrefs: the current trial level, which defaults to 3, and a
 * passed-weapon-trial flag whose setter always stores 1, whatever value is assigned.
 */
using UnityEngine;

public class TrialDataSave : MonoBehaviour 
{
	
	public static int CurTrialLevelNum {
		set 
		{ 
			PlayerPrefs.SetInt("CurTrialLevelNum", value);
		}
		get
		{
			return PlayerPrefs.GetInt("CurTrialLevelNum", 3);
		}
	}	
	public static bool HasPassWeaponTrialScenes {
		set 
		{ 
			Debug.Log("+++ Passed First Weapon");
			PlayerPrefs.SetInt("Pass_Weapon", 1);
		}
		get
		{
			return PlayerPrefs.GetInt("Pass_Weapon", 0) == 1 ? true : false;
		}
	}
	

	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	

}
