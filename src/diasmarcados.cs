/*
 * Shows one day cell. A completed day hides the text and shows the mark, and any other day shows
 * the given day string.
 */
using UnityEngine;

public class diasmarcados : MonoBehaviour {

	public tk2dTextMesh diatext;
	public GameObject marcado;

	void Start () {
	
	}
	

	void Update () {
	
	}

	public void marcar(string dia,bool diacumplido)
	{
		if(diacumplido)
		{
			diatext.gameObject.SetActive(false);
			marcado.SetActive(true);
		}
		else
		{
			marcado.SetActive(false);
			diatext.gameObject.SetActive(true);
			diatext.text = dia;
			diatext.Commit();
		}
	}

}
