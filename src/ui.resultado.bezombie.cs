/*
 * Runs the results screen for the zombie multiplayer mode. Start reads the
 * ZombieMultiplayerControl state to pick a title and work out the coin payout. A delayed cobrar
 * credits those coins and, if any were earned, offers a video that pays half again. A second
 * delayed call may open a paid pack popup whose price depends on the player's best owned weapon
 * level. Buying a pack goes through PaymentTool, and payCallbackStarterPack grants weapons and
 * ammo through purchase_Weapon and records the purchase in PlayerPrefs. The video and reward
 * callbacks share the extra reward label and object.
 */
using UnityEngine;

public class ui_resultado_beZombie : MonoBehaviour {

	private ZombieMultiplayerControl myzombieControl;
	public tk2dTextMesh title_text;
	public moneycontrol mymoneycontrol;
	public tk2dTextMesh humans_text;
	public tk2dTextMesh time_text;
	public tk2dTextMesh total_text;
	private int dinerototal;
	public GameObject perfect_obj;
	public GameObject extra_premio_obj;
	public tk2dTextMesh extra_premio_text;
	public tk2dTextMesh extra_premio_title_text;
	/// <summary>
	/// Set in cobrar to half the payout. The video rewards credit this amount, and X5RewardCallback
	/// credits four times it.
	/// </summary>
	public int extra_coins = 0;
	/// <summary>
	/// OnMBEResultReceived acts only while this is true, and clears it on its first call.
	/// </summary>
	private bool requestingvideo = false;
	/// <summary>
	/// Makes OnMBEResultReceived credit its reward at most once for this screen.
	/// </summary>
	private bool extra_premio_unavez=false;

	private string fyber_credentialsToken  = string.Empty;

	// X5 stuff
	public GameObject blackBack;
	public GameObject popupObj;
	public tk2dTextMesh price;
	
	/// <summary>
	/// OnClickPack overwrites this with the id for the current region before every purchase.
	/// </summary>
	private string productId = "com.sniper.zombie.standoff.starterpack01";
	
	private void go_video_reward() {
		// Inicializamos las ofertas
		startFYBERSDK();
		// Llamamos a ver la oferta
		show_video();
	}
	
	/// <summary>
	/// Only logs; no setup happens before show_video runs.
	/// </summary>
	private void startFYBERSDK(){
		Debug.Log("The Function is Deleted");
	}
	private void show_video() {
		Debug.Log("+++ ui_resultado_beZombie.show_video ");
		// When the ad completes, the ad system calls DoubleReawrdZomieCallback, which is where the
		// coins are credited.
		AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.OverDoubleVideo, 999, DoubleReawrdZomieCallback, null);
	}

	/// <summary>
	/// Credits extra_coins, relabels the offer and hides its object so it cannot be pressed again.
	/// </summary>
	public void DoubleReawrdZomieCallback (){
		// MOSTRAR EL PREMIO (ya esta entregado aqui, al mostrar el video)
		mymoneycontrol.sumacoins(extra_coins);
		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit ();
		extra_premio_obj.SetActive(false);
	}

	public void OnNativeExceptionReceivedFromSDK(string message) {
		Debug.Log ("ERROR EN FYBER:" + message);
		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		extra_premio_title_text.Commit ();
		// The offer stays on screen with its new label, but turning off the collider stops it from
		// taking further taps.
		if (extra_premio_obj.collider)
			extra_premio_obj.collider.enabled = false;
	}

	public void OnMBEResultReceived(string message) {
	   //ACTIVIDAD REALIZADA....
	   if(requestingvideo){
			requestingvideo = false;
		   Debug.Log ("OFERTA VISTA!:" + message);
		   // Any message other than "CLOSE_ABORTED" counts as a fully watched video.
		   if(message!="CLOSE_ABORTED"){ // Han visto el video completo
				if(!extra_premio_unavez){
					extra_premio_unavez = true;
					// MOSTRAR EL PREMIO
					if(mymoneycontrol)
					   mymoneycontrol.sumacoins(extra_coins);
					extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
					extra_premio_title_text.Commit ();
					extra_premio_obj.SetActive(false);
				}
		   }
	   }
	}
	
	public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
	   Debug.Log ("The Function is Deleted");
	}

	public void OnSPBrandEngageErrorReceived(string message) {
		DeadHunter.allow_temp_notifications = true;
		Debug.Log("Error Al recibir el video de fyber : " + message);
		extra_premio_title_text.text = LoadLanguage.gettext("NO VIDEO AVAILABLE");
		// Desactivamos el extra premio, para siguientes partidas
		extra_premio_title_text.Commit ();
		if (extra_premio_obj.collider)
			extra_premio_obj.collider.enabled = false;
	}
	
	void OnDisable()
    {

    }
	
	void Start () {

		// The popup is scheduled 2 s after start, one second after cobrar, so the payout is shown
		// first.
		Invoke ("ShowX5Popup",2.0f);
		AdTool.Instance.isFromGameUI = true;
		myzombieControl = (ZombieMultiplayerControl) GameObject.FindObjectOfType(typeof(ZombieMultiplayerControl));
		if(myzombieControl)
			myzombieControl.beZombieUI.SetActive(false); // QUITAMOS EL EFECTO VISUAL
		if(!mymoneycontrol)
			mymoneycontrol = (moneycontrol)GameObject.FindObjectOfType(typeof(moneycontrol));
			
		// LA PARTIDA ha terminado si estaba vivo, bien.. si no, mal
		if(myzombieControl.life <= 0)
			title_text.text = LoadLanguage.gettext("YOU DIED");
		else if(myzombieControl.TimerCounterDown<=0)
			title_text.text = LoadLanguage.gettext("TIME OUT");
		else if(myzombieControl.humanos_maximo<=myzombieControl.humanos_mordidos)
			title_text.text = LoadLanguage.gettext("COMPLETED");
		// The checks above run in order: death wins over time-out, and time-out wins over
		// completion. If none matches, the title keeps the text it already had.
		title_text.Commit();
		humans_text.text = myzombieControl.humanos_mordidos+" x 50";
		humans_text.Commit();
		// Pays 50 per bitten human, plus a 100 bonus when all are bitten. For example, 8 of 10
		// bitten gives 400, and 10 of 10 gives 500 + 100 = 600.
		dinerototal = myzombieControl.humanos_mordidos*50;
		if(myzombieControl.humanos_mordidos>=myzombieControl.humanos_maximo)
		{
			dinerototal+=100;
			perfect_obj.SetActive(true);
		}
		if (DeadHunter.sendGA)
			DeadHunter.counter_playbeZombie++;
		total_text.text = dinerototal+"";
		total_text.Commit();
		// Coins are credited one second after the totals appear.
		Invoke("cobrar",1);
		
	}
	void cobrar() {
		if(mymoneycontrol)
			mymoneycontrol.sumacoins(dinerototal);
		
		// A zero payout credits nothing and leaves the video offer hidden.
		if(dinerototal>0){
			// MOSTRAR SI QUIEREN VER EL VIDEO
			extra_premio_obj.SetActive(true);
			extra_premio_title_text.text = LoadLanguage.gettext("SEE VIDEO AND GET");
			extra_premio_title_text.Commit ();
			// The payout is always a multiple of 50, so half is a whole number. For example, 600
			// gives an extra 300.
			extra_coins = Mathf.FloorToInt(dinerototal*0.5f);
			extra_premio_text.text = "+"+extra_coins;
			extra_premio_text.Commit();
		}
	}
	
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void salir() {
		
		// Shows the mission-over ad, then clears both multiplayer flags so the main scene starts
		// outside multiplayer.
		AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.MissionOver, -1, null, null);
		DeadHunter.MODE_MULTIPLAYER = false;
		DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = false;
		Application.LoadLevel("main");
	}
	
	
	
	/// OPCIONES DE COMPRA DEL PREMIO X5
	
	public int GetCurrentRegion02(){
		// Each later check overrides the earlier ones, so the result is the last threshold the
		// player's max weapon level reaches. The value is always between 1 and 4.
		int region = 1;
		if(AdTool.Instance.MaxOwnWeaponLevel>=AdTool.Instance.getLevelByWeaponID(6))
		   region = 2;
		if(AdTool.Instance.MaxOwnWeaponLevel>=AdTool.Instance.getLevelByWeaponID(19))
		   region = 3;
		if(AdTool.Instance.MaxOwnWeaponLevel>=AdTool.Instance.getLevelByWeaponID(9))
		   region = 4;
		return region;
	}
	
	
	private void ShowX5Popup () {
		
		// Players whose max level reaches weapon 25's level never see the popup.
		if(AdTool.Instance.MaxOwnWeaponLevel>=AdTool.Instance.getLevelByWeaponID(25))
			return;
		
		// The range is 0 to 9, so values 0 to 3 show the popup, a 40% chance.
		int rad = Random.Range(0,10);
		
		if(rad<4)
		{
			Debug.Log("+++ Show X5,rad== " + rad);
			popupObj.SetActive (true);
			blackBack.SetActive (true);
			// HideX5PopUp clears this flag again when a purchase completes.
			DeadHunter.is_ui_window_opened = true;
			// Because the region is always 1 to 4, exactly one price and sprite pair is applied.
			switch(GetCurrentRegion02()){
				case 1:
					price.text = "USD 2.99";
					popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao01");
					break;
				case 2:
					price.text = "USD 9.99";
					popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao02");
					break;
				case 3:
					price.text = "USD 19.99";
					popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao03");
					break;
				case 4:
					price.text = "USD 29.99";
					popupObj.GetComponent<tk2dSlicedSprite>().SetSprite("libao04");
					break;
			}
		}
		else
		{
			Debug.Log("+++ Shouldn't show X5,rad== " + rad);
		}
	}
	
	private void HideX5PopUp () {
		popupObj.SetActive (false);
		blackBack.SetActive (false);
		DeadHunter.is_ui_window_opened = false;
	}

	private void watchVideoX5 () {
		OnClickPack ();
	}

	
	private void OnClickPack () {
		
		switch(GetCurrentRegion02()){
		case 1:
			productId = "com.sniper.zombie.standoff.starterpack01";
			break;
		case 2:
			productId = "com.sniper.zombie.standoff.regionpack0201";
			break;
		case 3:
			productId = "com.sniper.zombie.standoff.regionpack0301";
			break;
		case 4:
			productId = "com.sniper.zombie.standoff.extremepack01";
			break;
		}
		
		// PaymentTool hands the purchased product id to payCallbackStarterPack.
		PaymentTool.PurchaseProduct(productId, -1, 999, payCallbackStarterPack, null);
	}

	/// <summary>
	/// The starter pack grants fixed items. Other ids are looked up through IAPManager, and an
	/// unknown id grants no weapons but is still recorded below.
	/// </summary>
	private void payCallbackStarterPack (string proID) {

		string popup = string.Empty;
		Pack pack;

		// PAY LOGIC
		if (proID == "com.sniper.zombie.standoff.starterpack01") {
			// Ball end sniper G6S
			purchase_Weapon (6, 0, 0);
			purchase_Weapon (29, 0, 0);
			// Bullets
			if (!PlayerPrefs.HasKey ("nIAP")) {
				// Without a saved "nIAP" key each of the three ammo types gets 10 rounds,
				// otherwise 5.
				purchase_Weapon (12, 10, 0);
				purchase_Weapon (13, 10, 0);
				purchase_Weapon (16, 10, 0);
			} else {
				purchase_Weapon (12, 5, 0);
				purchase_Weapon (13, 5, 0);
				purchase_Weapon (16, 5, 0);
			}
			// POPUPS!
			AdTool.Instance.showPopupMessage (LoadLanguage.gettext ("STARTER PACK PURCHASED!")); 
			PlayerPrefs.SetInt("starterlastoffer",1);
		} else {
			pack = IAPManager.ObtainPackById (proID);
			if (pack != null) {
				// A negative id means the pack has no weapon in that slot.
				if (pack.WeaponId >= 0) purchase_Weapon (pack.WeaponId, 0, 0);
				if (pack.Weapon2Id >= 0) purchase_Weapon (pack.Weapon2Id, 0, 0);
				popup = LoadLanguage.gettext (pack.Name) + " Purchased";
			}
		}
		// EXTRA HEARTS INMORTALIDAD
		PlayerPrefs.SetInt("extraHearts",1);
		
		IAPManager.NotifyPurchase (proID);
		PlayerPrefs.Save ();
		
		int valorweb = 1;
		SaveLoadData.saveInt ("usuarioPago", valorweb);
		
		// ns is read before the increment, so the logged number is the count of earlier purchases.
		int ns = PlayerPrefs.GetInt ("comprasIAP", 0);
		PlayerPrefs.SetInt ("comprasIAP", ns + 1);


	    Metricas.flurry_logCompraIAP(proID, DeadHunter.ultima_pantalla_visitada);

		DeadHunter.lastIAPPurchased = proID;
		PlayerPrefs.SetString("consumopendiente",proID);

		if (DeadHunter.ALLOW_LOGGER) {
			if (PlayerPrefs.GetInt ("pirate", 0) != 1) {
				ScreenCapture.logger_add_line ("COMPRA SU " + ns + " IAP:" + proID);
				ScreenCapture.activaEnvioLogger (proID);
			}
		}
		
		// The popup closes only after the purchase callback, so a cancelled purchase leaves it
		// open.
		HideX5PopUp();
	}	
	
	/// <summary>
	/// The is_primary value decides the effect: 1 equips a primary weapon, 0 equips a secondary,
	/// and 2 adds cantidad rounds to the saved ammo count.
	/// </summary>
	private void purchase_Weapon (int ID_WEAPON, int cantidad, int level) {

		Debug.Log ("+++ purchasing weapon: " + ID_WEAPON);

		// ID_WEAPON must be in id_arma, because its index selects the entry in is_primary.
		int indice = WeaponsManager.id_arma.IndexOf (ID_WEAPON);

		int tipo = WeaponsManager.is_primary[indice];

		if(tipo==1){
			// PRINCIPAL
			WeaponsManager.id_arma_primaria = ID_WEAPON;
			SaveLoadData.saveInt("id_arma_primaria", ID_WEAPON);
			SaveLoadData.saveInt("id_arma_selected", ID_WEAPON);
			WeaponsManager.id_arma_selected = ID_WEAPON;
			SaveLoadData.saveInt("weapon_"+ID_WEAPON+"_unlocked", 1);
		}else if(tipo==0){
			// SECUNDARIA
			WeaponsManager.id_arma_secundaria = ID_WEAPON;
			SaveLoadData.saveInt("id_arma_secundaria", ID_WEAPON);
			SaveLoadData.saveInt("id_arma_selected", ID_WEAPON);
			SaveLoadData.saveInt("weapon_"+ID_WEAPON+"_unlocked", 1);
		}else if(tipo==2){
			// BALA
			int nactual = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON], 0);
			nactual+=cantidad;
			SaveLoadData.saveInt(WeaponsManager.arma_prefab_name[ID_WEAPON], nactual);
		}
		// The four stat keys are written only for non-ammo items with a positive level. Every call
		// in this class passes level 0, so this block is skipped.
		if(tipo!=2 && level>0){
			
			string powerStringProperty = "status_weapon_" + ID_WEAPON + "_power";
			SaveLoadData.saveInt(powerStringProperty, level);
			
			string stabilityStringProperty = "status_weapon_" + ID_WEAPON + "_stability";
			SaveLoadData.saveInt(stabilityStringProperty, level);
			
			string zoomStringProperty = "status_weapon_" + ID_WEAPON + "_zoom";
			SaveLoadData.saveInt(zoomStringProperty, level);
			
			string capacityStringProperty = "status_weapon_" + ID_WEAPON + "_capacity";
			SaveLoadData.saveInt(capacityStringProperty, level);
			
		}
		
		Debug.Log ("purchased weapon: " + ID_WEAPON + " level:" + level);
		
	}

	public void X5RewardCallback(){
		HideX5PopUp();
		// For example, an extra_coins of 300 credits 1200.
		mymoneycontrol.sumacoins(extra_coins*4);
		extra_premio_title_text.text = LoadLanguage.gettext("EXTRA REWARD!");
		extra_premio_title_text.Commit ();
		extra_premio_obj.SetActive(false);
	}
}
