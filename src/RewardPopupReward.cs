/*
 * Shows AdTool's popup reward text in a tk2d text mesh, copying it once and calling Commit so the
 * mesh shows the new text; closePopup destroys the popup.
 */
using UnityEngine;

public class RewardPopupReward : MonoBehaviour {
    public tk2dTextMesh textRewardContent;
    bool alreadyChangedText = false;
    public void closePopup() 
    {
        Destroy(gameObject);
    }
    void Update() {
        if (textRewardContent.text != AdTool.Instance.PopupRewardText && !alreadyChangedText)
        {
            textRewardContent.text = AdTool.Instance.PopupRewardText;
            textRewardContent.Commit();
            alreadyChangedText = true;
        }
    }
}
