/*
 * Upsell panel for the editor pack. Start hides the price object and disables the whole offer if
 * "editorplus" is "Z"; otherwise it makes sure the IAP list is loaded. open_purchasepack and
 * close_purchasepack show or hide the master panel and keep DeadHunter.is_ui_window_opened in step
 * with it. Billing callbacks set canMakePayments and log the product IDs; the rest only log.
 */
using UnityEngine;

public class DHStoreKit_PowerUps : MonoBehaviour
{
	private string preciotext;

	public GameObject precioobj;

	public GameObject master;

	private bool canMakePayments;

	public tk2dTextMesh precioenpantalla;

	public GameObject banner;

	private int ga_amount;

	private string ga_currency = "USD";

	private string productidentifier = "com.sniper.zombie.standoff.editorpack";

	private string ga_signature = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	private void Start()
	{
		precioobj.SetActive(value: false);
		// A missing key reads as "A", so only a stored "Z" hides the offer.
		string @string = PlayerPrefs.GetString("editorplus", "A");
		if (@string == "Z")
		{
			base.gameObject.SetActive(value: false);
		}
		else if (!IAPManager.IAPlist_PRE_loaded)
		{
			IAPManager.Load_IAPs();
		}
	}

	private void Update()
	{
	}

	private void open_purchasepack()
	{
		// The shared window flag and master's visibility change together; close_purchasepack
		// reverses both.
		DeadHunter.is_ui_window_opened = true;
		master.SetActive(value: true);
	}

	private void close_purchasepack()
	{
		DeadHunter.is_ui_window_opened = false;
		master.SetActive(value: false);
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
		// Collects NumPacks product IDs from IAPManager only to log them.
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
}
