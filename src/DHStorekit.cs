/*
 * Runs the in-game shop screen. It builds a horizontally scrolling list of IAPManager packs,
 * filtered by category flags and the player's region, and sends purchases to PaymentTool. It
 * grants the rewards in CompraRealizada and writes them to SaveLoadData and PlayerPrefs.
 * pre_load_store may run before Start to pick a category and set preload; otherwise a category
 * button calls show_gold, show_packs or show_money, each destroying the old rows and calling
 * create_items. A successful purchase opens the info panel; closing it calls close_store, which
 * either returns to the category view or tears the whole store down. items_shop, itemskit, the
 * show_* flags, preload and resetscene are the state these steps share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DHStorekit : MonoBehaviour
{
	private AudioListener mainAudioListener;
	public GameObject categoriasOBJ;
	private bool canMakePayments;
	public tk2dUIScrollableArea scrollableArea;
	public Transform content_list;
	public GameObject item_template;
	public GameObject item_Ad;
	public GameObject item_doublepack;
	public GameObject item_starterpack;
	public GameObject item_extremepack;
	public GameObject item_publi;
	public GameObject item_survivalpack;
	public GameObject item_dailypack;
	/// <summary>
	/// Read by create_items: show_gold_packs gates pack type 1, show_money_packs gates type 2, and
	/// show_special_packs gates types 10 to 14 and 20 to 22.
	/// </summary>
	public bool show_special_packs = true;
	public bool show_gold_packs = true;
	public bool show_money_packs = true;
	public GameObject ui_global_container;
	public GameObject ui_purchasing_process;
	public tk2dTextMesh ui_purchasing_mensaje_title;
	public tk2dTextMesh ui_purchasing_mensaje;
	public GameObject ui_purchasing_btn_close;
	public GameObject ui_loading_text;
	private tk2dTextMesh loading_text;
	private HeartsControl myheartcontrol;
	/// <summary>
	/// Prefab chosen per pack by the type switch in create_items; null there means the prefab comes
	/// from IAPManager.InstantiateSKPrefab instead.
	/// </summary>
	private GameObject item_to_show;
    /// <summary>
    /// Rebuilt by create_items with exactly one entry per IAPManager pack index, null for hidden
    /// packs, so itemskit[i] always refers to pack i.
    /// </summary>
    public List<DHStoreKit_Item> itemskit;
    /// <summary>
    /// Every row GameObject created by create_items, including the ad and publi rows; each rebuild
    /// or return to categories destroys these.
    /// </summary>
    public List<GameObject> items_shop;
    public tk2dTextMesh ui_sms_text;
    public GameObject pre_loader_obj;
    /// <summary>
    /// Set by CompraRealizada; close_ui_purchasing_info then closes the store instead of only
    /// hiding the info panel.
    /// </summary>
    private bool purchased_succesfully_completed;
    public GameObject panel_dinero;
    private AutoFireCS myfirecs;
    /// <summary>
    /// Camera size saved in Start before zooming to 80 while AutoFireCS is present, and restored by
    /// close_store.
    /// </summary>
    private float oldortographicvalue;
    public tk2dTextMesh coins_text;
    public tk2dTextMesh golds_text;
    /// <summary>
    /// Set when a purchase completes in the "main" scene, so close_store asks MenuControl to
    /// rebuild its weapons.
    /// </summary>
    private bool resetscene;
    public GameObject boton_atras_arriba;
    private bool restore_android;
    public double temp_compra_preciofinal;
    public string temp_compra_moneda = "USD";
    private string ga_currency = "USD";
    private string ga_receipt = string.Empty;
    private string ga_signature = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    /// <summary>
    /// Set by pre_load_store; Start then builds rows at once, and close_store skips the
    /// return-to-categories step and closes fully.
    /// </summary>
    private bool preload;
	public GameObject button_recover_extreme;
	/// <summary>
	/// Only pre_load_store case 4 sets this (0.9); create_items applies it as a scroll percent when
	/// above zero.
	/// </summary>
	private float manual_scroll;
	private int ga_amount;
	public GameObject ItemsAnchorPoint;
	/// <summary>
	/// Both are reassigned from the ad row whenever create_items builds one, and UpdateCountDown
	/// drives them.
	/// </summary>
	public tk2dTextMesh coungdown;
	public GameObject button_AD_Zone_Open;
	public bool isShow;
	/// <summary>
	/// Must run before Start so that Start sees preload and builds rows immediately. tipo 1 shows
	/// only money packs with a "not enough money" note, 2 only gold packs with a "not enough gold"
	/// note, 3 only special packs, and 4 special packs scrolled to 90%; any other value keeps the
	/// current flags. The caller is hidden here and reactivated by close_store.
	/// </summary>
	public void pre_load_store(int tipo, GameObject caller)
	{
		DeadHunter.is_ui_window_opened = true;
		this.preload = true;
		UnityEngine.Debug.Log("preload store");
		if (caller)
		{
			this.pre_loader_obj = caller;
			caller.SetActive(false);
		}
		this.categoriasOBJ.SetActive(false);
		switch (tipo)
		{
		case 1:
			this.ui_sms_text.gameObject.SetActive(true);
			this.ui_sms_text.text = LoadLanguage.gettext("NO ENOUGH MONEY");
			this.ui_sms_text.Commit();
			this.show_special_packs = false;
			this.show_gold_packs = false;
			this.show_money_packs = true;
			return;
		case 2:
			this.ui_sms_text.gameObject.SetActive(true);
			this.ui_sms_text.text = LoadLanguage.gettext("NO ENOUGH GOLD");
			this.ui_sms_text.Commit();
			this.show_special_packs = false;
			this.show_gold_packs = true;
			this.show_money_packs = false;
			return;
		case 3:
			this.show_special_packs = true;
			this.show_gold_packs = false;
			this.show_money_packs = false;
			return;
		case 4:
			this.show_special_packs = true;
			this.show_gold_packs = false;
			this.show_money_packs = false;
			this.manual_scroll = 0.9f;
			return;
		default:
			return;
		}
	}
	/// <summary>
	/// Only this category path sets isShow, so the ad countdown in UpdateCountDown refreshes only
	/// after show_gold has run.
	/// </summary>
	public void show_gold()
	{
		using (List<GameObject>.Enumerator enumerator = this.items_shop.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject current = enumerator.Current;
				UnityEngine.Object.Destroy(current);
			}
		}
		// Rows are destroyed before create_items replaces the lists, so no stale rows stay under
		// content_list.
		this.items_shop = new List<GameObject>();
		this.categoriasOBJ.SetActive(false);
		this.isShow = true;
		this.show_special_packs = false;
		this.show_gold_packs = true;
		this.show_money_packs = false;
		this.create_items();
		this.requestIAP_items();
	}
	private void show_packs()
	{
		using (List<GameObject>.Enumerator enumerator = this.items_shop.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject current = enumerator.Current;
				UnityEngine.Object.Destroy(current);
			}
		}
		this.items_shop = new List<GameObject>();
		this.categoriasOBJ.SetActive(false);
		this.show_special_packs = true;
		this.show_gold_packs = false;
		this.show_money_packs = false;
		this.create_items();
		this.requestIAP_items();
	}
	public void show_money()
	{
		using (List<GameObject>.Enumerator enumerator = this.items_shop.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject current = enumerator.Current;
				UnityEngine.Object.Destroy(current);
			}
		}
		this.items_shop = new List<GameObject>();
		this.categoriasOBJ.SetActive(false);
		this.show_special_packs = false;
		this.show_gold_packs = false;
		this.show_money_packs = true;
		this.create_items();
		this.requestIAP_items();
	}
	private void requestIAP_items()
	{
	}
	/// <summary>
	/// Sets up the shop when it first appears: refreshes the money labels, hides the template (used
	/// only as a position anchor) and the purchase panel, and subscribes to new-pack notices
	/// (removed in OnDestroy).
	/// </summary>
	private void Start()
	{
		this.isShow = false;
		DeadHunter.press_android_button = false;
		DeadHunter.nopausestatus = true;
		this.purchased_succesfully_completed = false;
		UnityEngine.Debug.Log("start store");
		DeadHunter.is_ui_window_opened = true;
		this.myheartcontrol = UnityEngine.Object.FindObjectOfType<HeartsControl> ();
        this.update_value_money();
		this.loading_text = this.ui_loading_text.GetComponent<tk2dTextMesh>();
		this.item_template.SetActive(false);
		this.ui_purchasing_process.SetActive(false);
		
		IAPManager.OnNewPacks += NewPacksAvailable;
		// Pack data is loaded once; later openings reuse the list IAPManager already holds.
		if (!IAPManager.IAPlist_PRE_loaded)
			IAPManager.Load_IAPs ();
		// Without preload, no rows exist until a category method calls create_items.
		if (this.preload)
		{
			this.create_items();
		}
		// An AutoFireCS in the scene means the shop opened during gameplay, so the store is moved,
		// the money panel shown, and the UI camera zoomed to 80 after saving its old size.
		AutoFireCS autoFire = UnityEngine.Object.FindObjectOfType<AutoFireCS>();
		if (autoFire) {
			this.myfirecs = autoFire;
			base.transform.position = new Vector3(-412.62f, 14.27f, 50f);
			this.panel_dinero.SetActive(true);
			this.oldortographicvalue = this.myfirecs.camaraUI.orthographicSize;
			this.myfirecs.camaraUI.orthographicSize = 80f;
			this.boton_atras_arriba.SetActive(false);
		}
		if (DeadHunter.ALLOW_LOGGER)
		{
			ScreenCapture.logger_add_line("SE ABRE COMPRAS IAP");
		}
		
		// With no network the loading label changes to an internet-required message, through
		// SetLanguageText if present so that it follows the language setting.
		if (Application.internetReachability == NetworkReachability.NotReachable && this.loading_text)
		{
			SetLanguageText languageText = this.loading_text.GetComponent<SetLanguageText>();
			if (languageText)
			{
				languageText.textKey = "REQUIERE CONEXION A INTERNET";
				languageText.updatetext();
			}
			else
			{
				this.loading_text.text = LoadLanguage.gettext("REQUIERE CONEXION A INTERNET");
				this.loading_text.Commit();
			}
		}
	}
    /// <summary>
    /// A changed pack set makes the built rows outdated; close_store either returns to categories
    /// (destroying them) or closes the store.
    /// </summary>
    private void NewPacksAvailable(int version)
    {
		this.close_store ();
    }
    private void recover_bug_pack03()
	{
	}
	private void Update()
	{
		this.UpdateCountDown();
	}
	/// <summary>
	/// The ad callback grants 10 gold, updates AdTool's counters and restarts the cooldown. When
	/// the ad-gold offer is no longer active, the rows are rebuilt so that the ad row disappears.
	/// </summary>
	public void ClickAd()
	{
		AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.LackGoldVideo, 999, delegate
		{
			this.add10Gold();
			AdTool.UpdateGetGoldNum();
			AdTool.Instance.StartWatchAdGetGoldCountDown();
			if (!AdTool.GetGoldIsActive())
			{
				using (List<GameObject>.Enumerator enumerator = this.items_shop.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						GameObject current = enumerator.Current;
						UnityEngine.Object.Destroy(current);
					}
				}
				this.create_items();
			}
		}, null);
	}
	private void add10Gold()
	{
		AdTool.Instance.addGoldInAdtoolVideo(10);
	}
	/// <summary>
	/// Runs every frame but acts only after show_gold and once an ad row exists. While the cooldown
	/// is at least 0.05 the button is grey and unclickable and shows whole seconds (12.4 shows
	/// "12"); below that it is re-enabled and labelled "FREE".
	/// </summary>
	private void UpdateCountDown()
	{
		if (!this.isShow)
		{
			return;
		}
		if (this.button_AD_Zone_Open == null)
		{
			return;
		}
		if (this.button_AD_Zone_Open.activeSelf)
		{
			if (AdTool.WatchAdGetGoldCountDown >= 0.05f)
			{
				if (!this.coungdown.gameObject.activeSelf)
				{
					this.coungdown.gameObject.SetActive(true);
				}
				this.coungdown.text = AdTool.WatchAdGetGoldCountDown.ToString("f0");
				this.button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color = Color.gray;
				this.button_AD_Zone_Open.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				this.button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color = Color.white;
				this.button_AD_Zone_Open.GetComponent<BoxCollider>().enabled = true;
				this.coungdown.text = "FREE";
			}
		}
	}
	/// <summary>
	/// Shows the saved gold and money totals; the text meshes must be committed to display the new
	/// strings.
	/// </summary>
	private void update_value_money()
	{
		int gold = SaveLoadData.loadInt("gold", 0);
		int money = SaveLoadData.loadInt("money", 0);
		this.coins_text.text = money + string.Empty;
		this.coins_text.Commit();
		this.golds_text.text = gold + string.Empty;
		this.golds_text.Commit();
	}
	/// <summary>
	/// Lays rows along x at 55 units per slot from the template position, with itemCount as the
	/// next free slot. Before any purchase (extraHearts 0) the publi row takes slot 0 and the ad
	/// row, if active, slot 1; after a purchase the ad row, if active, takes slot 0. Example: no
	/// purchase, ad active and three gold packs shown gives packs at offsets 110, 165 and 220,
	/// itemCount 5 and ContentLength 300.
	/// </summary>
	private void create_items()
	{
		this.itemskit = new List<DHStoreKit_Item>();
		this.items_shop = new List<GameObject>();
		int itemCount = 1;
		if (PlayerPrefs.GetInt("extraHearts", 0) == 0)
		{
			GameObject publiItem = UnityEngine.Object.Instantiate(this.item_publi, this.item_template.transform.position, Quaternion.identity) as GameObject;
			publiItem.transform.parent = this.content_list;
			publiItem.SetActive(true);
			this.items_shop.Add(publiItem);
			if (AdTool.GetGoldIsActive())
			{
				GameObject adItem = UnityEngine.Object.Instantiate(this.item_Ad, this.item_template.transform.position + new Vector3(55 * itemCount, 0f, 0f), Quaternion.identity) as GameObject;
				adItem.transform.parent = this.content_list;
				adItem.SetActive(true);
				this.coungdown = adItem.transform.FindChild("button_buy").FindChild("ui_text").GetComponent<tk2dTextMesh>();
				this.button_AD_Zone_Open = adItem.transform.FindChild("button_buy").gameObject;
				this.items_shop.Add(adItem);
				itemCount = 2;
			}
		}
		else
		{
			itemCount = 0;
			if (AdTool.GetGoldIsActive())
			{
				GameObject adItem = UnityEngine.Object.Instantiate(this.item_Ad, this.item_template.transform.position, Quaternion.identity) as GameObject;
				adItem.transform.parent = this.content_list;
				adItem.SetActive(true);
				this.coungdown = adItem.transform.FindChild("button_buy").FindChild("ui_text").GetComponent<tk2dTextMesh>();
				this.button_AD_Zone_Open = adItem.transform.FindChild("button_buy").gameObject;
				this.items_shop.Add(adItem);
				itemCount = 1;
			}
		}

	    // Computed once; the region check below compares each pack with it.
	    int CurrentRegion = GetCurrentRegion();
        for (int i = 0; i < IAPManager.NumPacks; ++i)
        {
            // Packs IAPManager will not show, or whose category flag is off, still add a null to
            // itemskit so indices stay aligned.
            bool show = IAPManager.CanBeShowed(i);
            if (show)
            {
                // Maps the pack type to its category flag and row prefab: types 1 and 2 use the
                // generic template, types 10 to 14 each have a dedicated prefab, and types 20 to
                // 22 use the prefab IAPManager supplies.
                switch (IAPManager.GetType(i))
                {
                    case 1:
                        if (!this.show_gold_packs)
                            show = false;
						        item_to_show = this.item_template;
                        break;
                    case 2:
                        if (!this.show_money_packs)
                            show = false;
						        item_to_show = this.item_template;
                        break;
                    case 10:
                        if (!this.show_special_packs)
                            show = false;
						        item_to_show = this.item_starterpack;
                        break;
                    case 11:
                        if (!this.show_special_packs)
                            show = false;
						        item_to_show = this.item_doublepack;

                        break;
                    case 12:
                        if (!this.show_special_packs)
                            show = false;
						        item_to_show = this.item_extremepack;

                        break;
                    case 13:
                        if (!this.show_special_packs)
                            show = false;
						        item_to_show = this.item_survivalpack;

                        break;
                    case 14:
                        if (!this.show_special_packs)
                            show = false;
						        item_to_show = this.item_dailypack;

                        break;
                    case 20:
                    case 21:
                    case 22:
                        if (!this.show_special_packs)
                            show = false;

						item_to_show = null;
                        break;
                }
				

                if (show)
                {
                    // Comprueba que el weapon packs sea de la región del jugador o que no contenga ningún arma principal
                    if (IAPManager.GetPrimaryWeapon(i) >= 0 && IAPManager.GetRegion(i) != CurrentRegion)
                    {
                        // A skipped pack takes no slot, so itemCount does not advance for it.
                        itemskit.Add(null);
                        continue;
                    }
                    GameObject newitem = null;
                    if (item_to_show != null)
                        newitem = (GameObject)Instantiate(item_to_show, (item_template.transform.position + new Vector3(55 * itemCount, 0, 0)), Quaternion.identity);
                    else
                    {
                        newitem = IAPManager.InstantiateSKPrefab(i);
                        newitem.transform.position = item_template.transform.position + new Vector3(55 * itemCount, 0, 0);
                        newitem.transform.rotation = Quaternion.identity;
                    }
                    // Advanced only after a row is placed, so the next visible pack takes the next
                    // 55-unit slot.
                    itemCount = itemCount + 1;
					newitem.transform.parent = content_list;
					
					newitem.SetActive (true);
                    DHStoreKit_Item storeitem = newitem.GetComponent<DHStoreKit_Item>();
					
                    // The row stores its pack index and product data before updateText, which
                    // presumably renders from these fields.
                    storeitem.IAPProductsList_index = i;
                    Pack pack = IAPManager.GetPack(i);
                    storeitem.productidentifier = pack.IDProduct;
                    storeitem.type_product = pack.PType;
                    storeitem.isDeal = pack.Deal ? 1 : 0;
                    storeitem.porcentaje = pack.Percentage;
                    storeitem.updateText();
					itemskit.Add(storeitem);
                    items_shop.Add(newitem);
                }
                else
                    itemskit.Add(null);
            }
            else
                itemskit.Add(null);
        }


		// Each slot counts as 60 units of scroll length, slightly more than the 55-unit spacing.
		this.scrollableArea.ContentLength = itemCount * 60;
		if (this.manual_scroll > 0f)
		{
			this.scrollableArea.SetScrollPercentWithoutEvent(this.manual_scroll);
		}
		// The template is hidden again, and the loading label is removed once rows exist.
		this.item_template.SetActive(false);
		this.ui_loading_text.SetActive(false);
	}

	/// <summary>
	/// traducir translates both title and message through LoadLanguage; CompraRealizada passes
	/// false because it translates its strings itself.
	/// </summary>
	private void open_ui_purchasing_info(string title, string mensaje, bool botoncloseactivo, bool traducir)
	{
		if (traducir)
		{
			this.ui_purchasing_mensaje_title.text = LoadLanguage.gettext(title);
		}
		else
		{
			this.ui_purchasing_mensaje_title.text = title;
		}
		this.ui_purchasing_mensaje_title.Commit();
		if (traducir)
		{
			this.ui_purchasing_mensaje.text = LoadLanguage.gettext(mensaje);
		}
		else
		{
			this.ui_purchasing_mensaje.text = mensaje;
		}
		this.ui_purchasing_mensaje.Commit();
		this.ui_purchasing_process.SetActive(true);
		if (botoncloseactivo)
		{
			this.ui_purchasing_btn_close.SetActive(true);
		}
		else
		{
			this.ui_purchasing_btn_close.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the panel first, because close_store returns early while the panel is visible; after a
	/// successful purchase it then closes the store.
	/// </summary>
	private void close_ui_purchasing_info()
	{
		this.ui_purchasing_process.SetActive(false);
		if (this.purchased_succesfully_completed)
		{
			this.close_store();
		}
	}
	/// <summary>
	/// Refreshes every ui_consumibles panel so the counts written by purchase_Weapon appear at
	/// once.
	/// </summary>
	private void upadte_consumibles_ui()
	{
		ui_consumibles[] panels = UnityEngine.Object.FindObjectsOfType<ui_consumibles>();
		for (int i = 0; i < panels.Length; i++)
		{
			ui_consumibles ui_consumibles = panels[i];
			if (ui_consumibles)
			{
				ui_consumibles.update_values();
			}
		}
	}
	/// <summary>
	/// Looks up the weapon kind through its position in id_arma; an ID not in that list gives -1
	/// and the is_primary lookup fails. Kind 1 (primary) and 0 (secondary) are equipped, selected
	/// and unlocked; kind 2 is a consumable whose saved count grows by cantidad.
	/// </summary>
	private void purchase_Weapon(int ID_WEAPON, int cantidad, int level)
	{
		UnityEngine.Debug.Log("purchasing weapon: " + ID_WEAPON);
		int num = WeaponsManager.id_arma.IndexOf(ID_WEAPON);
		int num2 = WeaponsManager.is_primary[num];
		if (num2 == 1)
		{
			WeaponsManager.id_arma_primaria = ID_WEAPON;
			SaveLoadData.saveInt("id_arma_primaria", ID_WEAPON, false);
			SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
			WeaponsManager.id_arma_selected = ID_WEAPON;
			SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
		}
		else if (num2 == 0)
		{
			WeaponsManager.id_arma_secundaria = ID_WEAPON;
			SaveLoadData.saveInt("id_arma_secundaria", ID_WEAPON, false);
			SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
			SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
		}
		else if (num2 == 2)
		{
			int num3 = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[ID_WEAPON], 0);
			num3 += cantidad;
			SaveLoadData.saveInt(WeaponsManager.arma_prefab_name[ID_WEAPON], num3, false);
		}
		// Stat levels apply only to non-consumables and only when level is positive; every call in
		// this file passes 0.
		if (num2 != 2 && level > 0)
		{
			string key = "status_weapon_" + ID_WEAPON + "_power";
			SaveLoadData.saveInt(key, level, false);
			string key2 = "status_weapon_" + ID_WEAPON + "_stability";
			SaveLoadData.saveInt(key2, level, false);
			string key3 = "status_weapon_" + ID_WEAPON + "_zoom";
			SaveLoadData.saveInt(key3, level, false);
			string key4 = "status_weapon_" + ID_WEAPON + "_capacity";
			SaveLoadData.saveInt(key4, level, false);
		}
		UnityEngine.Debug.Log("purchased weapon: " + ID_WEAPON + " level:" + level);
	}
	/// <summary>
	/// Prefers the live goldcontrol so the on-screen counter updates; with none in the scene it
	/// adds straight to the saved "gold" value. Either way the store labels are refreshed.
	/// </summary>
	private void add_gold(int cantidad)
	{
		goldcontrol goldcontrol = UnityEngine.Object.FindObjectOfType<goldcontrol>();
		if (goldcontrol)
		{
			goldcontrol.sumacoins(cantidad, true);
		}
		else
		{
			int num = SaveLoadData.loadInt("gold", 0);
			num += cantidad;
			SaveLoadData.saveInt("gold", num, false);
		}
		this.update_value_money();
		if (DeadHunter.ALLOW_LOGGER)
		{
			ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt("gold", 0) + " DE ORO");
		}
	}
	/// <summary>
	/// Same pattern as add_gold, for "money" through moneycontrol.
	/// </summary>
	private void add_coins(int cantidad)
	{
		moneycontrol moneycontrol = UnityEngine.Object.FindObjectOfType<moneycontrol>();
		if (moneycontrol)
		{
			moneycontrol.sumacoins(cantidad, true);
		}
		else
		{
			int num = SaveLoadData.loadInt("money", 0);
			num += cantidad;
			SaveLoadData.saveInt("money", num, false);
		}
		this.update_value_money();
		if (DeadHunter.ALLOW_LOGGER)
		{
			ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt("money", 0) + " DE DINERO");
		}
	}
	private void restoreAllPurchases()
	{

	}
	/// <summary>
	/// Hands the product to PaymentTool with CompraRealizada as the success callback; no failure
	/// callback is passed, so a cancelled purchase reaches no method here.
	/// </summary>
	public void buyproduct(string productidentifier)
	{
		UnityEngine.Debug.Log("+++ DHStoreKit.buyproduct,if(productidentifier==" + productidentifier + ")");

        PaymentTool.PurchaseProduct(productidentifier, -1, 999, new Action<string>(CompraRealizada), null);
	}
	/// <summary>
	/// First checks whether the purchase panel is open; if so it returns and the store stays. If
	/// the category view is hidden and the store was not preloaded, it goes back to categories and
	/// destroys the rows. Otherwise it closes fully: it restores the caller or clears the window
	/// flag, records the starter offer, restores the camera, rebuilds menu weapons after a
	/// purchase, destroys itself, and in "main" schedules a full-screen ad.
	/// </summary>
	private void close_store()
	{
		// Cleared before the early returns, so it is false even when the store stays open.
		DeadHunter.nopausestatus = false;
		if (this.ui_purchasing_process && this.ui_purchasing_process.activeSelf)
		{
			return;
		}
		if (this.categoriasOBJ && !this.categoriasOBJ.activeSelf && !this.preload)
		{
			this.categoriasOBJ.SetActive(true);
			this.isShow = false;
			using (List<GameObject>.Enumerator enumerator = this.items_shop.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GameObject current = enumerator.Current;
					UnityEngine.Object.Destroy(current);
				}
			}
			this.items_shop = new List<GameObject>();
			this.itemskit = new List<DHStoreKit_Item>();
			return;
		}
		if (this.pre_loader_obj)
		{
			this.pre_loader_obj.SetActive(true);
		}
		else
		{
			DeadHunter.is_ui_window_opened = false;
		}
		// A store opened as the starter pack's last chance marks that offer as used on close.
		if (DeadHunter.starterlastopportunidad)
		{
			PlayerPrefs.SetInt("starterlastoffer", 1);
			DeadHunter.starterlastopportunidad = false;
		}
		if (base.gameObject)
		{
			base.gameObject.SetActive(false);
		}
		if (this.myfirecs)
		{
			this.myfirecs.camaraUI.orthographicSize = this.oldortographicvalue;
		}
		if (this.resetscene && Application.loadedLevelName == "main")
		{
			MenuControl menuControl = UnityEngine.Object.FindObjectOfType<MenuControl> ();
			if (menuControl)
			{
				menuControl.create_weapons ();
			}
		}
		DeadHunter.press_android_button = false;
		// Destroy runs at the end of the frame, so the ad call below still executes.
		UnityEngine.Object.Destroy(base.gameObject);
		if (Application.loadedLevelName == "main")
		{
			UnityEngine.Debug.Log("+++ DHStorekit.close_store");
			AdTool.Instance.showFullScreenAdDelay(AdTool.AdShowType.FullAdMain, 0.3f);
		}
	}
	private void OnEnable()
	{

	}
	private void OnDisable()
	{

	}
	/// <summary>
	/// Collects the SKU of every IAPManager pack and logs it.
	/// </summary>
	private void billingSupportedEvent()
	{
		UnityEngine.Debug.Log("billingSupportedEvent");
		this.canMakePayments = true;
		string[] array = new string[IAPManager.NumPacks];
		for (int i = 0; i < IAPManager.NumPacks; ++i)
		{
			array[i] = IAPManager.GetId(i);
			UnityEngine.Debug.Log("GoogleIAB SKU:" + array[i]);
		}
	}
	private void billingNotSupportedEvent(string error)
	{
		this.canMakePayments = false;
		UnityEngine.Debug.Log("billingNotSupportedEvent: " + error);
	}
	private void setIAPItemPrice()
	{
	}
	private void queryInventoryFailedEvent(string error)
	{
		UnityEngine.Debug.Log("queryInventoryFailedEvent: " + error);
	}
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}
    /// <summary>
    /// Grants the contents of a purchased product. Each pack has a store ID and a test ID sharing
    /// one case. IDs without a case are looked up in IAPManager and grant that pack's weapons.
    /// After the switch, every ID, known or not, gets the same bookkeeping: extraHearts set to 1
    /// (which removes the publi row on the next create_items), success flag, info panel, IAPManager
    /// notification, save and purchase counter.
    /// </summary>
    public void CompraRealizada(string identificador)
    {
		string mensajecompra = string.Empty;
		string consumopendiente = string.Empty;

		switch (identificador) {
			case "com.sniper.zombie.standoff.starterpack01":
			case "test.deadhunter.packs.pack01":
				this.purchase_Weapon(6, 0, 0);
				this.purchase_Weapon(29, 0, 0);
				// Consumable amounts depend on the "nIAP" key: 10 of each item without it, 5 with
				// it.
				if (!PlayerPrefs.HasKey ("nIAP")) {
					this.purchase_Weapon(12, 10, 0);
					this.purchase_Weapon(13, 10, 0);
					this.purchase_Weapon(16, 10, 0);
					this.upadte_consumibles_ui();
				} else {
					this.purchase_Weapon(12, 5, 0);
					this.purchase_Weapon(13, 5, 0);
					this.purchase_Weapon(16, 5, 0);
					this.upadte_consumibles_ui();
				}
				mensajecompra = LoadLanguage.gettext("STARTER PACK PURCHASED!");
				PlayerPrefs.SetInt("starterlastoffer",1);
				consumopendiente = "IAP_PackStarter";
				break;
			case "com.sniper.zombie.standoff.doublepack01":
			case  "test.deadhunter.packs.pack02":
				// Hearts regenerate every 5 minutes, the hearts are refilled to maxHearts, and the
				// coin and secret-box multipliers are set to 2, both live and saved.
				DeadHunter.heart_every_minutes = 5;
				SaveLoadData.saveInt ("heart_every_minutes", 5, false);
				HeartsControl heartsControl = UnityEngine.Object.FindObjectOfType<HeartsControl> ();
				heartsControl.update_hearts (heartsControl.maxHearts);
				EncryptedPlayerPrefs.SetInt("actual_hearts", 10);
				SaveLoadData.saveInt ("multiplier_coins", 2, false);
				DeadHunter.multiplier_coins = 2;
				SaveLoadData.saveInt ("multiplier_secretbox", 2, false);
				DeadHunter.multiplier_secretbox = 2;
				mensajecompra = LoadLanguage.gettext("DOUBLE PACK PURCHASED!");
				consumopendiente = "IAP_PackDouble";
				break;
			case "com.sniper.zombie.standoff.extremepack01":
			case "test.deadhunter.packs.pack03":
				this.purchase_Weapon(25, 0, 0);
				this.purchase_Weapon(23, 0, 0);
				// The extreme pack's consumables and its marker keys are granted only once; a
				// repeat purchase gives only the two weapons.
				if (!PlayerPrefs.HasKey ("itemspack03")) {
					this.purchase_Weapon(12, 15, 0);
					this.purchase_Weapon(13, 15, 0);
					this.purchase_Weapon(16, 15, 0);
					PlayerPrefs.SetInt("itemspack03",1);
					PlayerPrefs.SetInt("itemspack03_radarcells",1);
					PlayerPrefs.SetInt("pack03_bug_recover",1);
					this.upadte_consumibles_ui();
				}
				mensajecompra = LoadLanguage.gettext("EXTREME PACK PURCHASED!");
				consumopendiente = "IAP_PackExtreme";
				break;
			case "com.sniper.zombie.standoff.survivalpack":
			case "test.deadhunter.packs.pack05":
				// The "nPack" key lowers the reward from 15 gold and 2000 coins to 10 gold and
				// 1500 coins.
				if (PlayerPrefs.HasKey ("nPack")) {
					this.add_gold (10);
					this.add_coins (1500);
				} else {
					this.add_gold (15);
					this.add_coins (2000);
				}
				this.purchase_Weapon (12, 5, 0);
				this.purchase_Weapon (13, 5, 0);
				this.purchase_Weapon (16, 5, 0);
				int num0 = SaveLoadData.loadInt ("dogs_received", 0);
				num0 += 5;
				SaveLoadData.saveInt ("dogs_received", num0, true);
				this.upadte_consumibles_ui ();
				mensajecompra = LoadLanguage.gettext("SURVIVAL PACK PURCHASED!");
				consumopendiente = "IAP_PackSurvival";
				break;
			case "com.sniper.zombie.standoff.powerpack":
			case "test.deadhunter.packs.pack06":
				if (!PlayerPrefs.HasKey ("nIAP")) {
					this.purchase_Weapon(12, 20, 0);
					this.purchase_Weapon(13, 20, 0);
					this.purchase_Weapon(16, 20, 0);
				} else {
					this.purchase_Weapon(12, 10, 0);
					this.purchase_Weapon(13, 10, 0);
					this.purchase_Weapon(16, 10, 0);
				}
				this.upadte_consumibles_ui();
				mensajecompra = LoadLanguage.gettext("POWER PACK PURCHASED!");
				consumopendiente = "IAP_PowerPack";
				break;
			case "com.sniper.zombie.standoff.goldpack01":
			case "test.deadhunter.gold.pack01":
				this.add_gold(100);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 100 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_goldpack01";
				break;
			case "com.sniper.zombie.standoff.goldpack02":
			case  "test.deadhunter.gold.pack02":
				this.add_gold(220);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 220 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_goldpack02";
				break;
			case "com.sniper.zombie.standoff.goldpack03":
			case "test.deadhunter.gold.pack03":
				this.add_gold(520);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 520 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_goldpack03";
				break;
			case "com.sniper.zombie.standoff.goldpack04":
			case "test.deadhunter.gold.pack04":
				this.add_gold(1120);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 1120 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_goldpack04";
				break;
			case "com.sniper.zombie.standoff.goldpack05":
			case "test.deadhunter.gold.pack05":
				this.add_gold(2400);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 2400 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
				// The "pirate" flag set here stops the purchase log at the end of this method.
				PlayerPrefs.SetInt("pirate",1);
				consumopendiente = "IAP_goldpack05";
				break;
			case "com.sniper.zombie.standoff.coinspack01":
			case "test.deadhunter.coins.pack01":
				this.add_coins(5000);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 5000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_coinspack01";
				break;
			case "com.sniper.zombie.standoff.coinspack02":
			case "test.deadhunter.coins.pack02":
				this.add_coins(12000);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 12000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_coinspack02";
				break;
			case "com.sniper.zombie.standoff.coinspack03":
			case "test.deadhunter.coins.pack03":
				this.add_coins(30000);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 30000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_coinspack03";
				break;
			case "com.sniper.zombie.standoff.coinspack04":
			case "test.deadhunter.coins.pack04":
				this.add_coins(100000);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 100000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_coinspack04";
				break;
			case "com.sniper.zombie.standoff.coinspack05":
			case "test.deadhunter.coins.pack05":
				this.add_coins(56000);
				mensajecompra = LoadLanguage.gettext("Has conseguido") + " 56000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
				consumopendiente = "IAP_coinspack05";
				break;
			// This case sets no message, so the info panel shows an empty message.
			case "com.sniper.zombie.standoff.editorpack":
			case "test.deadhunter.packs.pack04":
				PlayerPrefs.SetString("editorplus","Z");
				break;
			default:
				// Comprobamos si es de IAPManager
				Pack pk = IAPManager.ObtainPackById (identificador);
				// An unknown ID with no matching IAPManager pack grants nothing, but still passes
				// through the bookkeeping below.
				if (pk != null) {
					if (pk.WeaponId >= 0)
						this.purchase_Weapon (pk.WeaponId, 0,0);
					if (pk.Weapon2Id >= 0)
						this.purchase_Weapon (pk.Weapon2Id, 0,0);
					mensajecompra = LoadLanguage.gettext(pk.Name);
				}
				break;
		}
        PlayerPrefs.SetInt("extraHearts", 1);
        this.purchased_succesfully_completed = true;

        open_ui_purchasing_info(LoadLanguage.gettext("PURCHASE SUCCESFULLY"), mensajecompra, true, false);
		IAPManager.NotifyPurchase (identificador);        
        PlayerPrefs.Save();
		SaveLoadData.saveInt ("usuarioPago", 1, false);
		// The counter is read before it is incremented, so the log line shows the earlier count:
		// the first purchase logs 0.
		int comprasIAP = PlayerPrefs.GetInt("comprasIAP",0);
		PlayerPrefs.SetInt("comprasIAP",comprasIAP+1);
		Metricas.flurry_logCompraIAP(identificador,DeadHunter.ultima_pantalla_visitada);
		DeadHunter.lastIAPPurchased = identificador;

		// Makes close_store rebuild the menu weapons so that newly unlocked guns appear.
		if (Application.loadedLevelName == "main") {
			this.resetscene=true;
		}
        PlayerPrefs.SetString ("consumopendiente", identificador);
		if (DeadHunter.ALLOW_LOGGER && PlayerPrefs.GetInt("pirate", 0) != 1) {
			ScreenCapture.logger_add_line ("COMPRA SU " + comprasIAP + " IAP:" + identificador);
			ScreenCapture.activaEnvioLogger (identificador);
		}
    }
	/// <summary>
	/// Logs the error and response code, then shows a translated cancellation message with a close
	/// button.
	/// </summary>
	private void purchaseFailedEvent(string error,int response)
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"purchaseFailedEvent: ",
			error,
			", response: ",
			response
		}));
		this.open_ui_purchasing_info("PURCHASE CANCELLED", "PURCHASING PROCESS HAS BEEN CANCELLED", true, true);
	}
	private void consumePurchaseFailedEvent(string error)
	{
		UnityEngine.Debug.Log("consumePurchaseFailedEvent: " + error);
	}
	

	/// <summary>
	/// Removes the subscription made in Start, so the event no longer calls NewPacksAvailable on
	/// this destroyed store.
	/// </summary>
	private void OnDestroy() => IAPManager.OnNewPacks -= NewPacksAvailable;

    /// <summary>
    /// Returns the highest region 1 to 5 whose "region_unlocked_" flag is 1, or 0 if none is: with
    /// regions 1 and 4 unlocked it returns 4.
    /// </summary>
    public int GetCurrentRegion()
    {
        int Region = 0;
        for( int i = 1; i <= 5; ++i)
            if (SaveLoadData.loadInt("region_unlocked_" + i, 0) == 1)
                Region = i;
        return Region;
    }

	/// <summary>
	/// Starts a restore through SwiftSDK, then registers the restore callback with AdPayCallback.
	/// </summary>
	private void do_Restore()
	{
		UnityEngine.Debug.Log("+++ Restore_Store");
		SwiftSDK.doRestore();


		AdPayCallback.Instance.SetRestoreCallback();
	}
}
