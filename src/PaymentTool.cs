/*
 * Routes a purchase by runtime platform after first mapping the package name to its new id. On iOS
 * and Android it either reports success at once when the matching ControllerTool debug flag is
 * set, or starts a SwiftSDK charge and registers the callbacks with AdPayCallback. In the Windows
 * editor it always succeeds immediately.
 */
using UnityEngine;
using System;

public sealed class PaymentTool {
    public PaymentTool(){}
   
	public static void Restore(){
		Debug.Log ("+++ Restore");
	}
    /**
     * payname 套餐ID
     * position 支付渠道：目前：0 应用汇，2 催乐
     * sucessCallback Android SDK回调：可以给成功的套餐ID
     * fallCallback 万一用到，需要测试，失败时回调
     * sdk 2.0的执行步骤为：弹出加载界面，执行支付，收到支付成功的回调，关闭加载界面，执行正常的逻辑
     */
    public static void PurchaseProduct(string payname, int position,int level, Action<string> sucessCallback,Action failCallback = null){
        payname = AdPayCallback.Instance.GetNewIDByOldId(payname); //新版sdk不同旧版，采用根据配置文件匹配新ID

        Debug.Log("+++ pay id== " + payname);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
            if (ControllerTool.Instance.isIOSDebug)
            {
                sucessCallback(payname);
            }
            else
            {
                Debug.Log("+++ pay id== " + payname);
                // On iOS the position is passed to doCharge along with the id, while the Android
                // call below sends the id alone.
                AdPayCallback.Instance.showWaitting();
                SwiftSDK.doCharge(position, payname);
                AdPayCallback.Instance.SetCallback(sucessCallback, failCallback);
            }
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			AdPayCallback.Instance.showWaitting();
			AdPayCallback.Instance.hideWaitting();
            // The editor path records today's day number under LATEST_IAP_DAY_NUM and hands the
            // success callback the id mapped back to the old one, whereas the debug paths pass the
            // new id.
            PlayerPrefs.SetInt("LATEST_IAP_DAY_NUM", AdTool.Instance.getTodayDayNum());
			if(sucessCallback!=null)
                sucessCallback(AdPayCallback.Instance.GetOldIDByNewID(payname));//平台通过id判定成功的odrder，还是new的
		}else if(Application.platform == RuntimePlatform.Android){
            if (ControllerTool.Instance.isAndroidDebug)
            {
                sucessCallback(payname);
            }
            else
            {
                  SwiftSDK.doCharge(payname);
                  AdPayCallback.Instance.SetCallback(sucessCallback, failCallback);
             }
		}
    }
}
