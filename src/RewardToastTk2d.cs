/*
 * Copies AdTool's reward message into a tk2d text mesh once, and removes the toast either 0.2
 * seconds after a left mouse press or at once through closeMessage.
 */
using UnityEngine;

public class RewardToastTk2d : MonoBehaviour
{
    public tk2dTextMesh textRewardContent;
    bool alreadyChangedText = false;
	// Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
    }

	
	// Update is called once per frame
    void Update()
    {
        if (textRewardContent.text != AdTool.Instance.RewardMessageText && !alreadyChangedText)
        {
            textRewardContent.text = AdTool.Instance.RewardMessageText;
            alreadyChangedText = true;
        }
        // GetKeyDown is true only on the press frame, so each click schedules a single delayed
        // Destroy.
        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            Destroy(gameObject,0.2f);
        }
    }
    public void closeMessage()
    {
        Destroy(gameObject);
    }
}
