/*
 * Sells one in-app pack chosen by the serialized packType and grants its contents once the payment
 * succeeds. show_pack passes buySucCallback to PaymentTool.PurchaseProduct, and the callback turns
 * the returned product identifier into rewards through purchase_Weapon. The callback then records
 * the purchase in PlayerPrefs and SaveLoadData, notifies IAPManager, logs metrics and destroys
 * this object. Weapon choices are written both to WeaponsManager static fields and to saved keys.
 */
using UnityEngine;

public class OpenPack : MonoBehaviour {

	/* 1 - starter pack
	 * 2 - region pack asia 
	 * 3 - region pack arab
	 * 4 - region pack EU 
	 * 5 - extreme pack
	 */
	[SerializeField]
	private int packType;
	
	private void show_pack(){
		// Case 4 and any value outside 1 to 5 start no purchase, so the callback never runs.
		switch (packType) {
			case 1:
				PaymentTool.PurchaseProduct("com.sniper.zombie.standoff.starterpack01", -1, -1, buySucCallback);
				break;
			case 2:
				PaymentTool.PurchaseProduct("com.sniper.zombie.standoff.regionpack0201", -1, -1, buySucCallback);
				break;
			case 3:
				PaymentTool.PurchaseProduct("com.sniper.zombie.standoff.regionpack0301", -1, -1, buySucCallback);
				break;
			case 4:
				break;
			case 5:
				PaymentTool.PurchaseProduct("com.sniper.zombie.standoff.extremepack01", -1, -1, buySucCallback);
				break;
		}
	}

	private   void buySucCallback(string identificador){
		string mensaje = string.Empty;
		string eventLogName = string.Empty;
		int pinger = 0;
		// Each of the two hard-coded branches accepts a store identifier or a test identifier. Any
		// other identifier leaves pinger at 0 and goes to the IAPManager lookup in the default
		// case.
		if (identificador == "com.sniper.zombie.standoff.starterpack01" || identificador == "test.deadhunter.packs.pack01")
			pinger = 1;
		else 
			if (identificador == "com.sniper.zombie.standoff.extremepack01" || identificador == "test.deadhunter.packs.pack03")
				pinger = 2;
		
		switch (pinger)
		{
			case 1:
			{
				purchase_Weapon(6, 0, 0);
			
				// The nIAP key decides the consumable amounts: 10 each if it is absent, 5 each if
				// it exists.
				if (!PlayerPrefs.HasKey("nIAP"))
				{
					purchase_Weapon(12, 10, 0);
					purchase_Weapon(13, 10, 0);
					purchase_Weapon(16, 10, 0);
				}
				else
				{
					purchase_Weapon(12, 5, 0);
					purchase_Weapon(13, 5, 0);
					purchase_Weapon(16, 5, 0);
				}
			
				mensaje = LoadLanguage.gettext("STARTER PACK PURCHASED!");
				PlayerPrefs.SetInt("starterlastoffer", 1);
				eventLogName = "IAP_PackStarter";
				break;
			}
			case 2:
			{
				purchase_Weapon(25, 0, 0);
				purchase_Weapon(23, 0, 0);
			
				// The itemspack03 flag limits the 15-unit consumable bonus to the first
				// extreme-pack callback. Weapons 25 and 23 are granted on every callback.
				if (!PlayerPrefs.HasKey("itemspack03"))
				{
					purchase_Weapon(12, 15, 0);
					purchase_Weapon(13, 15, 0);
					purchase_Weapon(16, 15, 0);
				
					PlayerPrefs.SetInt("itemspack03", 1);
				
					PlayerPrefs.SetInt("itemspack03_radarcells", 1);
					PlayerPrefs.SetInt("pack03_bug_recover", 1);
				}
			
				mensaje = LoadLanguage.gettext ("EXTREME PACK PURCHASED!");	
				eventLogName = "IAP_PackExtreme";
				break;
			}

			default :
				// An unknown identifier yields null, so no weapon is granted and mensaje stays
				// empty. The bookkeeping below still runs.
				Pack packComprado = IAPManager.ObtainPackById(identificador);
				if (packComprado != null) {
					// A negative WeaponId or Weapon2Id means that slot grants nothing.
					if (packComprado.WeaponId >= 0) {
						purchase_Weapon(packComprado.WeaponId , 0, 0);
					}
					if (packComprado.Weapon2Id >= 0) {
						purchase_Weapon(packComprado.Weapon2Id, 0, 0);
					}
				
					mensaje = LoadLanguage.gettext(packComprado.Name) +" Purchased";
				}
				
				break;
		}
		// Everything from here runs for every identifier, whichever branch handled it.
		AdTool.Instance.showPopupMessage (mensaje);
		PlayerPrefs.SetInt("extraHearts", 1);
		
		IAPManager.NotifyPurchase(identificador);
		
		PlayerPrefs.Save();
		
		SaveLoadData.saveInt("usuarioPago", 1,false);
		// The count is read before it is incremented, so the logger line reports the earlier
		// value, for example 0 on the first purchase.
		int compras_IAP = PlayerPrefs.GetInt("comprasIAP",0);
		PlayerPrefs.SetInt("comprasIAP",compras_IAP+1);
		
		Metricas.flurry_logCompraIAP(identificador, DeadHunter.ultima_pantalla_visitada);
		DeadHunter.lastIAPPurchased = identificador;
		PlayerPrefs.SetString("consumopendiente",identificador);
		
		
		if( DeadHunter.ALLOW_LOGGER && PlayerPrefs.GetInt("pirate",0)!=1) {
			ScreenCapture.logger_add_line("COMPRA SU " + compras_IAP + " IAP:"+identificador);
			ScreenCapture.activaEnvioLogger(identificador);
		}
		
		// Destroying the object ends this offer after a single successful callback.
		Destroy(this.gameObject);
	}
	
	private void purchase_Weapon( int ID_WEAPON, int cantidad, int level ){
		
		Debug.Log ("purchasing weapon: "+ID_WEAPON);
		
		// The position from IndexOf indexes the parallel is_primary list, which gives the slot
		// type.
		int indice = WeaponsManager.id_arma.IndexOf(ID_WEAPON);
		int tipo_arma = WeaponsManager.is_primary[indice];
		
		// 1 = WEAPON_SLOT_MAIN, 0 = WEAPON_SLOT_SECONDARY, 2 = CONSUMABLE
		
		if (tipo_arma == 1){
			WeaponsManager.id_arma_primaria = ID_WEAPON;
			SaveLoadData.saveInt ("id_arma_primaria", ID_WEAPON);
			// al unlockear arma principal se marca como seleccionada 
			SaveLoadData.saveInt ("id_arma_selected", ID_WEAPON);
			WeaponsManager.id_arma_selected = ID_WEAPON;
			SaveLoadData.saveInt ("weapon_"+ID_WEAPON+"_unlocked", 1);
		}else{
			if (tipo_arma == 0){
				WeaponsManager.id_arma_secundaria = ID_WEAPON;
				SaveLoadData.saveInt ("id_arma_secundaria", ID_WEAPON);
				SaveLoadData.saveInt ("id_arma_selected", ID_WEAPON);
				SaveLoadData.saveInt ("weapon_"+ID_WEAPON+"_unlocked", 1);
			}else if (tipo_arma == 2){
				// arma consumable
				
				int balas_arma = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON]);
				balas_arma += cantidad;
				SaveLoadData.saveInt (WeaponsManager.arma_prefab_name[ID_WEAPON], balas_arma);
			}
		}
		
		// Only non-consumables with a positive level get upgrades. That level is written to all
		// four stats.
		if (tipo_arma != 2 && level>0){
			
			string key_power = "status_weapon_"+ID_WEAPON+"_power";
			SaveLoadData.saveInt(key_power, level );
		
			string key_stability = "status_weapon_"+ID_WEAPON+"_stability";
			SaveLoadData.saveInt( key_stability , level );
		
			string key_zoom = "status_weapon_"+ID_WEAPON+"_zoom";
			SaveLoadData.saveInt( key_zoom , level );
		
			string key_capacity = "status_weapon_"+ID_WEAPON+"_capacity";
			SaveLoadData.saveInt( key_capacity , level );
		}
		
		Debug.Log ("purchased weapon: "+ID_WEAPON+" level:" +level);
	}
}
