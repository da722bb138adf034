/*
 * Direct-purchase power-up offer. Start hides the price object, logs the opening when logging is
 * enabled, and loads the IAP list if it is not loaded yet. The billing callbacks record in
 * canMakePayments whether payments are possible and log every product ID from IAPManager; the
 * other callbacks only log. reiniciar_partida closes the offer and restarts the match through the
 * result screen.
 */
using System;
using UnityEngine;

public class DHStoreKit_PowerPack : MonoBehaviour
{
	private string preciotext;

	public GameObject precioobj;

	private bool canMakePayments;

	public tk2dTextMesh precioenpantalla;

	private int ga_amount;

	private string ga_currency = "USD";

	private string productidentifier = "com.sniper.zombie.standoff.powerpack";

	private string ga_signature = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	private void Start()
	{
		if (DeadHunter.ALLOW_LOGGER)
		{
			ScreenCapture.logger_add_line("SE ABRE OFERTA DE POWERUP DE COMPRA DIRECTA");
		}
		precioobj.SetActive(value: false);
		// The IAPlist_PRE_loaded check keeps several offers starting in one scene from loading the
		// list again.
		if (!IAPManager.IAPlist_PRE_loaded)
		{
			IAPManager.Load_IAPs();
		}
	}

	private void Update()
	{
	}

	private void purchase_pack()
	{
		if (canMakePayments)
		{
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
		canMakePayments = true;
		string[] array = new string[IAPManager.NumPacks];
		// Collects NumPacks product IDs from IAPManager only to log them one per line.
		for (int i = 0; i < IAPManager.NumPacks; i++)
		{
			array[i] = IAPManager.GetId(i);
			Debug.Log("GoogleIAB SKU:" + array[i]);
		}
	}

	private void billingNotSupportedEvent(string error)
	{
		canMakePayments = false;
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}

	private void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}

	private void purchase_Weapon(int ID_WEAPON, int cantidad, int level)
	{
		// Adds cantidad to the saved count stored under the weapon's prefab name. For example, 2
		// saved plus cantidad 1 saves 3.
		int num = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON]);
		num += cantidad;
		SaveLoadData.saveInt(WeaponsManager.arma_prefab_name[ID_WEAPON], num);
	}

	private void reiniciar_partida()
	{
		// The window flag is cleared and this offer hidden before reiniciar runs. With no
		// ui_resultado in the scene, only the offer closes.
		DeadHunter.is_ui_window_opened = false;
		ui_resultado resultScreen = UnityEngine.Object.FindObjectOfType<ui_resultado>();
		base.gameObject.SetActive(value: false);
		if (resultScreen)
		{
			resultScreen.reiniciar();
		}
	}
}
