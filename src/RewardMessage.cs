/*
 * Copies AdTool's reward message into a UI Text once, on the first frame where the two differ, and
 * destroys its object when closeMessage is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardMessage : MonoBehaviour {
    public Text textRewardContent;
    bool alreadyChangedText = false;
	// Use this for initialization
	void Start () {
        
	}

    void OnEnable() 
    {
    }
	
	// Update is called once per frame
	void Update () {
        // alreadyChangedText stops the copy after the first assignment, so later changes to
        // RewardMessageText are not picked up.
        if (textRewardContent.text != AdTool.Instance.RewardMessageText && !alreadyChangedText)
        {
            textRewardContent.text = AdTool.Instance.RewardMessageText;
            alreadyChangedText = true;
        }
	}
    public void closeMessage() 
    {
        Destroy(gameObject);
    }
}
