/*
 * Keeps one persistent ControllerTool that starts the ad and pay bridge and SwiftSDK when it
 * wakes, unless the iOS or Android debug flag is set.
 */
using UnityEngine;


public class ControllerTool : MonoBehaviour {

    
    public bool isIOSDebug = false;// IOS模式测试1.0的支付，直接支付成功，如果1.0，请注释掉
    public bool isAndroidDebug = false;// Android模式测试2.0的支付，直接支付成功，如果2.0，请注释掉
    private static ControllerTool mInstance;
    [HideInInspector]
    public bool CanClick = true;//新加的，默认可点，支付验证机制打开时，每次支付前，参考该值
    public static ControllerTool Instance{
        get{
            // lazy的实现方式
            if(mInstance == null){
                // AddComponent runs Awake at once, and Awake assigns mInstance, so the getter can
                // return it on the same call.
                var go = new GameObject("[ControllerTool]");
                DontDestroyOnLoad(go);
                go.AddComponent<ControllerTool>();
            }
            return mInstance;
        }
    }

	void Awake (){
        
        mInstance = this;
        // Reading Adunion4Unity.Instance below is what runs its Init; AdandPayInit itself has an
        // empty body.
        if (!isIOSDebug && !isAndroidDebug) {

        //Everything This command Adunion4Unity.Instance. is from unity framework receiving SDK functionality
        Adunion4Unity.Instance.AdandPayInit();

        SwiftSDK.initSdk();

		}
	}	
}
