using UnityEngine;

public class DestroyWhenPriceZero : MonoBehaviour {
    public GameObject StorePackObj;

	// Use this for initialization
	void Start () {
       
	}

    void OnEnable() 
    {
        // After 0.1 s an empty price text destroys StorePackObj, not just this label.
        Invoke("destroyPackWhenNoPrice",0.1f);
    }

    void destroyPackWhenNoPrice() 
    {
        if (gameObject.GetComponent<tk2dTextMesh>().text == string.Empty)
            Destroy(StorePackObj);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
