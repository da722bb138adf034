using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectNameCtrl : MonoBehaviour {


	public Text    inputedText;
	public GameObject btnOkObj;
	
	// Use this for initialization
	void Start () {
		btnOkObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
		// The OK button appears once text is entered and stays on even if the text is cleared
		// later.
		if(inputedText.IsActive() && inputedText.text != string.Empty )
		{
			if( !btnOkObj.activeSelf )
			btnOkObj.SetActive(true);
		}
	}
}
