/*
 * Moves the object around its starting position on X and Z along sine waves, up to 5 units each
 * way. Each axis uses its own random speed.
 */
using UnityEngine;

public class wintermove : MonoBehaviour {

	private Vector3 initialpos;
	
	
	private Vector3 sesgo = new Vector3(5,0,5);
	private float multiplicadorX = 1;
	private float multiplicadorZ = 1;
	// Use this for initialization
	void Start () {
		initialpos = this.transform.position;
		// Speeds between 0.75 and 1.5 are picked per object, so copies do not move in step.
		multiplicadorX = UnityEngine.Random.Range(0.75f,1.5f);
		multiplicadorZ = UnityEngine.Random.Range(0.75f,1.5f);
	}
	
	// Update is called once per frame
	void Update () {

		float x = Mathf.Sin(Time.timeSinceLevelLoad*multiplicadorX) * sesgo.x;
		float z = Mathf.Sin(Time.timeSinceLevelLoad*multiplicadorZ) * sesgo.z;
		this.transform.position = initialpos + new Vector3(x, 0, z);
	
	}
}
