using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the loaded mission's objective persons in the scene, one child object each, so that other
/// scripts (the pre-level screen's camera) can find them in zombiesObjetive. This runs in Awake, so
/// the list is full before any Start; the mission must be loaded before the scene is.
/// </summary>
public class createmutantes : MonoBehaviour {

	public List<GameObject> zombiesObjetive = new List<GameObject>();

	void Awake () {
		for(int i = 0; i < LoadMission.is_objetive.Count; i++){
			if(LoadMission.is_objetive[i] != 0){
				GameObject mutante = new GameObject("mutante_" + i + "_" + LoadMission.person_cuerpo[i]);
				mutante.transform.parent = transform;
				mutante.transform.localPosition = Vector3.zero;
				mutante.transform.localEulerAngles = new Vector3(0, LoadMission.person_initial_rotation[i], 0);
				zombiesObjetive.Add(mutante);
			}
		}
		Debug.Log("zombies objetive: " + zombiesObjetive.Count);
	}
}
