/*
 * Lets the player enter a hero name and pick an avatar, storing both in PlayerPrefs as PLAYER_NAME
 * and AVATAR_NO. Every change path calls OnUpdate, so the display follows the stored values.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AvatarSelect : MonoBehaviour {
	public Button		nextBtn;
	public Image		imgAvatarCur;
	public Image[]		avatars;
	public InputField   inputHeroNameField;
	
	private int			oldAvatar;

	// Use this for initialization
	void Start () {
        OnUpdate(null);
	}

	public void onEndEdit()
	{
		Debug.Log ("+++ end edit");
	}

	public void OnSubmit()
	{
		Debug.Log ("+++ submit");
		string strNickName = inputHeroNameField.text;
		// Names of 1 to 15 characters are saved and enable the next button. Anything else disables
		// it and puts the stored name back in the field.
		if( !string.IsNullOrEmpty(strNickName) && strNickName.Length<16 )
		{
			PlayerPrefs.SetString("PLAYER_NAME", strNickName);
			OnUpdate(null);
			nextBtn.interactable = true;
			
		}else
		{
			nextBtn.interactable = false;
			inputHeroNameField.text = PlayerPrefs.GetString("PLAYER_NAME", "PLAYER");
		}
	}

	public void OnUpdate(GameObject obj)
	{
		inputHeroNameField.textComponent.text = PlayerPrefs.GetString("PLAYER_NAME", "PLAYER");			
		// The stored AVATAR_NO must be a valid index into avatars, and it defaults to 0.
		imgAvatarCur.sprite = avatars[PlayerPrefs.GetInt("AVATAR_NO", 0)].sprite;
	}
	
	public void OnClickAvatar(int index)
	{
		PlayerPrefs.SetInt("AVATAR_NO", index);
		OnUpdate(null);
	}
}
