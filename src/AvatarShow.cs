/*
 * On start, activates only the avatar object whose index equals the stored AVATAR_NO (default 0)
 * and deactivates the others, skipping null entries.
 */
using UnityEngine;

public class AvatarShow : MonoBehaviour {

	public GameObject[] avatarObjs;
	// Use this for initialization
	void Start () {
		showSelectedAvatar ();
	}
	
	void showSelectedAvatar()
	{
		for(int i =0; i<avatarObjs.Length; ++i )
		{
			if( avatarObjs[i] != null && i == PlayerPrefs.GetInt("AVATAR_NO", 0) )
			{
				avatarObjs[i].SetActive(true);
			}else if( avatarObjs[i] != null )
			{
				avatarObjs[i].SetActive(false);
			}
		}
	}
}
