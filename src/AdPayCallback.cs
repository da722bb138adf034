/*
 * Receives purchase results as comma-separated strings through handleResult and removes the
 * loading overlay that showWaitting created. A result starting with "1" records today's day number
 * and passes the translated long identifier to the success handler stored by SetCallback.
 * SetRestoreCallback installs RestoreCallback as that handler, and it grants a pack's contents by
 * writing weapon unlocks, consumable counts and multipliers through SaveLoadData and static game
 * fields. Two switch tables translate between short codes and long identifiers in both directions.
 * The live instance is kept in a static field set in Awake and survives scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdPayCallback : MonoBehaviour
{
		/// <summary>
		/// Receives the long identifier produced by GetOldIDByNewID, which can be empty; each
		/// SetCallback call replaces it rather than adding to it.
		/// </summary>
		private Action<string> successCallback;

		private Action failCallback;

		/// <summary>
		/// Set in Awake, so Instance returns null until a component has woken; AdTool's Awake adds
		/// one when none exists.
		/// </summary>
		private static AdPayCallback mInstance;

		public static string _sku = string.Empty;

		public static int _id;

		/// <summary>
		/// Only one overlay reference is tracked; hideWaitting destroys whatever this holds.
		/// </summary>
		private GameObject IAP_Loading_Obj;


		public static AdPayCallback Instance
		{
				get
				{
						return mInstance;
				}
		}

		private void Awake()
		{
				Debug.Log("+++AdPayCallback Awake: ");
				mInstance = this;
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject); 
		}

		/// <summary>
		/// Expects "status,code": "1,zhd0005" hides the overlay, stores the day number and calls
		/// the success handler with the identifier mapped for zhd0005. A first field other than "1"
		/// calls the fail handler. Null or empty input does nothing at all, not even hiding the
		/// overlay.
		/// </summary>
		public void handleResult(string result)
		{
				Debug.Log("+++AdPayCallback handleResult: " + result);
				if (!string.IsNullOrEmpty(result))
				{
						hideWaitting();
						string[] as2=result.Split(',');
						if (as2[0].Equals("1"))
						{
								// Whole days since 1970 as computed by AdTool.getTodayDayNum, from
								// the device's local clock.
								PlayerPrefs.SetInt("LATEST_IAP_DAY_NUM", AdTool.Instance.getTodayDayNum());
								if (successCallback != null)
								{
										// An unmapped code reaches the handler as an empty string.
										successCallback(GetOldIDByNewID(as2[1]));
								}
						}
						else if (failCallback != null)
						{
								failCallback();
						}
				}
		}

		/// <summary>
		/// Both handlers are overwritten together; a null for either one makes that outcome silent
		/// in handleResult.
		/// </summary>
		public void SetCallback(Action<string> sucessAction, Action failAction)
		{
				this.successCallback = sucessAction;
				failCallback = failAction;
		}

		/// <summary>
		/// Finds the weapon's type in WeaponsManager.is_primary through its position in id_arma.
		/// Type 1 makes it the primary and selected weapon and marks it unlocked, type 0 does the
		/// same for the secondary slot, and type 2 treats it as a consumable whose stored count
		/// grows by cantidad.
		/// </summary>
		private void purchase_Weapon(int ID_WEAPON, int cantidad, int level)
		{
				Debug.Log("+++ purchasing weapon: " +ID_WEAPON);
				int weaponIndex= WeaponsManager.id_arma.IndexOf(ID_WEAPON);
				int tipoArma = WeaponsManager.is_primary[weaponIndex];
				switch (tipoArma) {
				case (1):
						SaveLoadData.saveInt("id_arma_primaria", ID_WEAPON, false);
						SaveLoadData.saveInt("id_arma_selected", ID_WEAPON,false);
						WeaponsManager.id_arma_primaria =ID_WEAPON;
						WeaponsManager.id_arma_selected =ID_WEAPON;
						SaveLoadData.saveInt("weapon_"+ID_WEAPON+"_unlocked",1,false);
						break;
				case (0):
						WeaponsManager.id_arma_secundaria=ID_WEAPON;
						SaveLoadData.saveInt("id_arma_secundaria", ID_WEAPON,false);
						SaveLoadData.saveInt("id_arma_selected", ID_WEAPON,false);

						SaveLoadData.saveInt("weapon_"+ID_WEAPON+"_unlocked",1,false);
						break;
				case (2):
						// Keyed by arma_prefab_name[ID_WEAPON]: a type-2 weapon with 3 stored and
						// cantidad 10 ends with 13.
						int cantidadArma=SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON], 0);
						cantidadArma+=cantidad;
						SaveLoadData.saveInt(WeaponsManager.arma_prefab_name[ID_WEAPON], cantidadArma,false);
						break;
				}
				// Consumables have no stats; for other weapons, a positive level sets all four
				// stat keys to that same level.
				if (tipoArma != (2) && level > 0) {
						String keyPower = "status_weapon_"+ID_WEAPON+"_power";
						SaveLoadData.saveInt (keyPower, level,false);
						String keyStability = "status_weapon_"+ID_WEAPON+"_stability";
						SaveLoadData.saveInt (keyStability, level,false);
						String keyZoom = "status_weapon_"+ID_WEAPON+"_zoom";
						SaveLoadData.saveInt (keyZoom, level,false);
						String keyCapacity = "status_weapon_"+ID_WEAPON+"_capacity";
						SaveLoadData.saveInt (keyCapacity, level,false);
				}
				Debug.Log ("purchased weapon: " + ID_WEAPON +" level:"+ level);
		}

		/// <summary>
		/// Has to be called before the purchase result arrives for RestoreCallback to run, and it
		/// clears any fail handler.
		/// </summary>
		public void SetRestoreCallback ()
		{
				SetCallback (RestoreCallback, null);
		}

		/// <summary>
		/// Grants a pack's contents by long identifier. Named packs are coded here, and any other
		/// identifier goes to IAPManager.ObtainPackById for up to two weapons. After that, any
		/// non-empty identifier sets extraHearts, which AdTool checks to skip interstitial ads,
		/// notifies IAPManager, saves prefs and marks the player as paying.
		/// </summary>
		public void RestoreCallback (string identificador)
		{
				switch (identificador) {
				case "com.sniper.zombie.standoff.starterpack01":
						{
								this.purchase_Weapon (6, 0, 0);
								// The nIAP key halves the consumables: 10 of each without it, 5 of
								// each once it exists.
								if (!PlayerPrefs.HasKey ("nIAP")) {
										this.purchase_Weapon (12, 10, 0);
										this.purchase_Weapon (13, 10, 0);
										this.purchase_Weapon (16, 10, 0);
								} else {
										this.purchase_Weapon (12, 5, 0);
										this.purchase_Weapon (13, 5, 0);
										this.purchase_Weapon (16, 5, 0);
								}
								break;
						}
				case "com.sniper.zombie.standoff.doublepack01":
						{
								// Sets heart regeneration to 5, refills hearts to the control's
								// maximum, stores 10 as the encrypted heart count, and doubles the
								// coin and secret box multipliers in both saved data and static
								// fields. It relies on a HeartsControl being present in the loaded
								// scene.
								DeadHunter.heart_every_minutes = 5;
								SaveLoadData.saveInt ("heart_every_minutes", 5, false);
								HeartsControl heartsControl = UnityEngine.Object.FindObjectOfType (typeof(HeartsControl)) as HeartsControl;
								heartsControl.update_hearts (heartsControl.maxHearts);
								EncryptedPlayerPrefs.SetInt ("actual_hearts", 10);
								SaveLoadData.saveInt ("multiplier_coins", 2, false);
								DeadHunter.multiplier_coins = 2;
								SaveLoadData.saveInt ("multiplier_secretbox", 2, false);
								DeadHunter.multiplier_secretbox = 2;
								break;
						}
				case "com.sniper.zombie.standoff.extremepack01":
						{
								this.purchase_Weapon (25, 0, 0);
								this.purchase_Weapon (23, 0, 0);
								// The itemspack03 flag lets the consumables be granted once, while
								// the two weapons are re-applied on every call.
								if (!PlayerPrefs.HasKey ("itemspack03")) {
										this.purchase_Weapon (12, 15, 0);
										this.purchase_Weapon (13, 15, 0);
										this.purchase_Weapon (16, 15, 0);
										PlayerPrefs.SetInt ("itemspack03", 1);
										PlayerPrefs.SetInt ("itemspack03_radarcells", 1);
										PlayerPrefs.SetInt ("pack03_bug_recover", 1);
								}
								break;
						}
				case "com.sniper.zombie.standoff.survivalpack":
						{
								this.purchase_Weapon (12, 5, 0);
								this.purchase_Weapon (13, 5, 0);
								this.purchase_Weapon (16, 5, 0);
								break;
						}
				case "com.sniper.zombie.standoff.powerpack":
						{
								// 20 of each without nIAP, 10 of each with it.
								if (!PlayerPrefs.HasKey ("nIAP")) {
										this.purchase_Weapon (12, 20, 0);
										this.purchase_Weapon (13, 20, 0);
										this.purchase_Weapon (16, 20, 0);
								} else {
										this.purchase_Weapon (12, 10, 0);
										this.purchase_Weapon (13, 10, 0);
										this.purchase_Weapon (16, 10, 0);
								}
								break;
						}
				case "com.sniper.zombie.standoff.editorpack":
						{
								PlayerPrefs.SetString ("editorplus","Z");
								break;
						}
				default:
						{
								Pack pack = IAPManager.ObtainPackById (identificador);
								if (pack != null) {
										
										Debug.Log ("+++ Pack!=NULL");
										// A negative id means the pack has no weapon in that slot.
										if (pack.WeaponId >= 0) {
												this.purchase_Weapon (pack.WeaponId, 0, 0);
										}
										if (pack.Weapon2Id >= 0) {
												this.purchase_Weapon (pack.Weapon2Id, 0, 0);
										}
								}
								break;
						}
				}
		
				// An empty identifier, such as one from an unmapped code in handleResult, skips
				// this bookkeeping.
				if (identificador != "") {
						PlayerPrefs.SetInt ("extraHearts", 1);
						IAPManager.NotifyPurchase (identificador);
						PlayerPrefs.Save ();
						SaveLoadData.saveInt ("usuarioPago", 1, false);
						DeadHunter.lastIAPPurchased = identificador;
				}
		}

		/// <summary>
		/// Maps the short codes sent to handleResult onto the long identifiers RestoreCallback
		/// switches on; an unknown code returns an empty string.
		/// </summary>
		public string GetOldIDByNewID(string newID)
		{
				string oldId = string.Empty;
				switch (newID)
				{
						case "zhd0001":
								oldId = "com.sniper.zombie.standoff.starterpack01";
								break;
						case "zhd0002":
								oldId = "com.sniper.zombie.standoff.doublepack01";
								break;
						case "zhd0003":
								oldId = "com.sniper.zombie.standoff.regionpack0201";
								break;
						case "zhd0004":
								oldId = "com.sniper.zombie.standoff.regionpack0301";
								break;
						case "zhd0005":
								oldId = "com.sniper.zombie.standoff.powerpack";
								break;
						case "zhd0006":
								oldId = "com.sniper.zombie.standoff.goldpack01";
								break;
						case "zhd0007":
								oldId = "com.sniper.zombie.standoff.goldpack02";
								break;
						case "zhd0008":
								oldId = "com.sniper.zombie.standoff.goldpack03";
								break;
						case "zhd0009":
								oldId = "com.sniper.zombie.standoff.goldpack04";
								break;
						case "zhd0010":
								oldId = "com.sniper.zombie.standoff.goldpack05";
								break;
						case "zhd0011":
								oldId = "com.sniper.zombie.standoff.coinspack01";
								break;
						case "zhd0012":
								oldId = "com.sniper.zombie.standoff.coinspack02";
								break;
						case "zhd0013":
								oldId = "com.sniper.zombie.standoff.coinspack03";
								break;
						case "zhd0014":
								oldId = "com.sniper.zombie.standoff.coinspack04";
								break;
						case "zhd0015":
								oldId = "com.sniper.zombie.standoff.extremepack01";
								break;
						case "zhd0016":
								oldId = "com.sniper.zombie.standoff.editorpack";
								break;
				}
				return oldId;
		}

		/// <summary>
		/// Exact inverse of GetOldIDByNewID over the same sixteen pairs; unknown input returns an
		/// empty string.
		/// </summary>
		public string GetNewIDByOldId(string oldID)
		{
				string newId=string.Empty;
				switch (oldID)
				{
						case "com.sniper.zombie.standoff.starterpack01":
								newId = "zhd0001";
								break;
						case "com.sniper.zombie.standoff.doublepack01":
								newId = "zhd0002";
								break;
						case "com.sniper.zombie.standoff.regionpack0201":
								newId = "zhd0003";
								break;
						case "com.sniper.zombie.standoff.regionpack0301":
								newId = "zhd0004";
								break;
						case "com.sniper.zombie.standoff.powerpack":
								newId = "zhd0005";
								break;
						case "com.sniper.zombie.standoff.goldpack01":
								newId = "zhd0006";
								break;
						case "com.sniper.zombie.standoff.goldpack02":
								newId = "zhd0007";
								break;
						case "com.sniper.zombie.standoff.goldpack03":
								newId = "zhd0008";
								break;
						case "com.sniper.zombie.standoff.goldpack04":
								newId = "zhd0009";
								break;
						case "com.sniper.zombie.standoff.goldpack05":
								newId = "zhd0010";
								break;
						case "com.sniper.zombie.standoff.coinspack01":
								newId = "zhd0011";
								break;
						case "com.sniper.zombie.standoff.coinspack02":
								newId = "zhd0012";
								break;
						case "com.sniper.zombie.standoff.coinspack03":
								newId = "zhd0013";
								break;
						case "com.sniper.zombie.standoff.coinspack04":
								newId = "zhd0014";
								break;
						case "com.sniper.zombie.standoff.extremepack01":
								newId = "zhd0015";
								break;
						case "com.sniper.zombie.standoff.editorpack":
								newId = "zhd0016";
								break;
				}
				return newId;
		}

		/// <summary>
		/// Loads the overlay prefab from Resources on every call and sets
		/// DeadHunter.is_ui_window_opened, which hideWaitting clears.
		/// </summary>
		public void showWaitting()
		{
				UnityEngine.Object loadingPrefab = Resources.Load("Prefabs/ui_IAP_Loading");
				IAP_Loading_Obj = (GameObject)Instantiate(loadingPrefab);
				DeadHunter.is_ui_window_opened = true;
		}

		public void hideWaitting()
		{
				Destroy(IAP_Loading_Obj);
				DeadHunter.is_ui_window_opened = false;
		}
}
