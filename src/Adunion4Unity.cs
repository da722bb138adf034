/*
 * Wraps a set of Java static classes so Unity scripts can show ads, exit dialogs and toasts, start
 * charges and send game-event logs on Android. The lazily built singleton runs Init once. Init
 * resolves the Java classes, fetches Unity's current activity, initializes both Java sides with it
 * and creates the two callback GameObjects whose names are handed to Java. Every later public
 * method forwards its arguments to a static Java method, most with the stored activity as the
 * first argument, and writes a Debug.Log line first.
 */
using UnityEngine;

public class Adunion4Unity {

	private static Adunion4Unity mInstance;
	
	private AndroidJavaClass mAndroidAdClass = null;
	private AndroidJavaClass mAndroidLogClass = null;
	private AndroidJavaClass mAndroidPayClass = null;
	private AndroidJavaObject mAdnroidGameObj = null;
	private AndroidJavaObject mActivity = null;
	
	/// <summary>
	/// AndroidAdPackageName and AndroidLogClassName hold the same string, so mAndroidAdClass and
	/// mAndroidLogClass end up as two handles to one Java class.
	/// </summary>
	readonly string AndroidAdPackageName = "com.sdkUnity.UnityApiAbuse";
	readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	readonly string AndroidPayClassName = "pay.unity.UnityPayAbuse";
	readonly string AndroidLogClassName = "com.sdkUnity.UnityApiAbuse";
    

	
	public Adunion4Unity ()
	{
	}
	
	//First step in flow  - Initialising the SDK on the device 
	public static Adunion4Unity Instance {
		// Reading Instance is what triggers the Java initialization: the first access builds the
		// object and runs Init, and later accesses return the same object without running Init
		// again.
		get {
				if (mInstance == null) {
						mInstance = new Adunion4Unity ();
						mInstance.Init ();
			    }
		return mInstance;
		}
	}
	
	private void Init(){
		if (mAndroidAdClass == null) {
			mAndroidAdClass = new AndroidJavaClass (AndroidAdPackageName);
		}
		if (mAndroidPayClass == null) {
			mAndroidPayClass = new AndroidJavaClass (AndroidPayClassName);
		}
		if (mAndroidLogClass == null) {
			mAndroidLogClass = new AndroidJavaClass (AndroidLogClassName);
		}
	
		// The activity is read from UnityPlayer's static currentActivity field; it has to be in
		// hand before the init, onCreate and setHandleName calls below, which all receive it.
		if (mActivity == null) {
			using (AndroidJavaClass unityPlayerClass= new AndroidJavaClass(UnityPlayerName)) {
				mActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"); 
			}
		}
		if(mAndroidAdClass != null&&mActivity != null){
			mAndroidAdClass.CallStatic("init",mActivity);
		}
		if(mAndroidPayClass != null&&mActivity != null){
				mAndroidPayClass.CallStatic("onCreate",mActivity);
		}
		
		// Each callback object is created only when no component of its type exists in the scene,
		// so a second Init adds no duplicates; SetHandleName relies on mAndroidAdClass and
		// mActivity already being set above.
		if (GameObject.FindObjectOfType <AdVedioCallBack> () == null) {
			GameObject videoCallbackObj = new GameObject ();
			videoCallbackObj.name = "AdVedioCallBack";
			SetHandleName (videoCallbackObj.name);
			videoCallbackObj.AddComponent<AdVedioCallBack> ();
		}
		
		// Unlike the ad callback, the pay handle name is passed to the Java pay class without the
		// activity.
		if (GameObject.FindObjectOfType <AdPayCallback> () == null) {
            GameObject payCallbackObj = new GameObject();
            payCallbackObj.name = "PayCallback";
			if(mAndroidPayClass != null){
				mAndroidPayClass.CallStatic("setHandleName",payCallbackObj.name);
			}
            payCallbackObj.AddComponent<AdPayCallback>();           
        }
	}
	
	public void AdandPayInit(){
	}
	private void SetHandleName(string name){
		mAndroidAdClass.CallStatic("setHandleName",mActivity,name);
	}
	
	public void ShowBanner(string position){

		Debug.Log ("+++ ShowBanner: "+position);
		mAndroidAdClass.CallStatic ("showBanner", mActivity,position);
	
	}
	
	public void CloseBanner(){
		Debug.Log ("+++ CloseBanner");
		mAndroidAdClass.CallStatic ("closeBannerAd", mActivity);
	}
	
	public void ShowFullScreenAd(string type){
		Debug.Log ("+++ ShowFullScreenAd: "+type);
		mAndroidAdClass.CallStatic ("showFullAd", mActivity,type);
	
	}
    //激励型视频
	public void ShowVideoAd(string type){
		Debug.Log ("+++ ShowVideoAd: "+type);
		mAndroidAdClass.CallStatic ("showVideo", mActivity,type);
	}
    
	public void MoreGame(){
		 mAndroidAdClass.CallStatic ("MoreGame", mActivity,"moregame");
	 }
    
	public void ExitGame(){

		if(mAndroidAdClass != null){
		Debug.Log ("+++ ExitGame: ");
		mAndroidAdClass.CallStatic ("showExitDialog", mActivity,"Are you sure exit game?");
		}
		
	}
	
	public void Toast(string msg){
		Debug.Log ("+++ Show Toast:"+msg);
		// toast is the one ad-class call here that does not receive the activity.
		mAndroidAdClass.CallStatic ("toast", msg);
	}
	
	/// <summary>
	/// Both Pay overloads store the id on AdPayCallback before calling doCharge, and only log when
	/// the pay class handle is null.
	/// </summary>
	public void Pay(int id){
	
		Debug.Log ("+++ pay id: "+id);
		if (mAndroidPayClass != null) {	
			//Set ID for Callback Verify
			AdPayCallback._id=id;
			mAndroidPayClass.CallStatic ("doCharge", id);
		}
	
	}
	//This is overloaded method the position string is added as Ad showing PopUp Position
	public void Pay(int id, string position){
	
		Debug.Log ("+++ pay id: "+id);
		if (mAndroidPayClass != null) {	
			//Set ID for Callback Verify
			AdPayCallback._id=id;
			// This overload sends three arguments, with an empty string between the id and the
			// position.
			mAndroidPayClass.CallStatic ("doCharge", id,string.Empty,position);
		}
	
	}
	public void fakeInit()
	{
		Debug.Log("fakeInit completed");
	}
	public void StartGameLevelLog(int levelId, int gameLevel)
	{
		Debug.Log("+++ StartGameLevelLog : "+levelId);
		if (mAndroidAdClass != null) {
			mAndroidAdClass.CallStatic ("startGameLevels", levelId,gameLevel);
		}
	}
	public void EndGameLevelLog(int levelId)
	{
		Debug.Log("+++ EndGameLevelLog : "+levelId);
		if (mAndroidAdClass != null) {
			mAndroidAdClass.CallStatic ("endGameLevels", levelId);
		}
	}
	public void ConsumeGoodLog(string goodsName, int amount, string position)
	{
		Debug.Log(string.Format("+++ ConsumeGoodLog : {0},{1},{2}",goodsName,amount,position));
		if (mAndroidAdClass != null) {
			mAndroidAdClass.CallStatic ("consumeGoods", goodsName,amount,position);
		}
	}
	public void BuyGoodLog(string goodsName, int amount, string position)
	{
		  Debug.Log(string.Format("+++ BuyGoodLog : {0},{1},{2}",goodsName,amount,position));
		if (mAndroidAdClass != null) {
			mAndroidAdClass.CallStatic ("buyGoods", goodsName,amount,position);
		}
	}
	public void HomePageLog()
	{
		  Debug.Log("+++ HomePageLog ");
		if (mAndroidAdClass != null) {
			mAndroidAdClass.CallStatic ("homePage");
		}
	}
}
