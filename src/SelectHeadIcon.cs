using UnityEngine;

public class SelectHeadIcon : MonoBehaviour {

	public GameObject[] 	SelectedSignsObj;
	public GameObject		okBtnObj;

	// Use this for initialization
	void Start () {
		okBtnObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The OK button appears on the first choice and then stays on; the chosen sign shows and all
	/// the others hide.
	/// </summary>
	public void OnClickHeadIcon(GameObject targetSignObj)
	{
		okBtnObj.SetActive(true);
		foreach(GameObject sign in SelectedSignsObj)
		{
			if(targetSignObj == sign)
			{
				sign.SetActive(true);
			}else
			{
				sign.SetActive(false);
			}
			
		}
		
	}
}
