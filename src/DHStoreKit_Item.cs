/*
 * Sets up one in-app purchase tile in the store (title, price label, reward amounts, icons and
 * starter-pack countdown) and forwards presses to the shared DHStorekit purchase flow. updateText
 * is the setup entry point. It reads title, coin amount and icon from IAPManager by
 * IAPProductsList_index, and the starterpack, specialpack and doublepack flags choose which parts
 * apply. While storekit_loaded is false, a fixed USD price table is used and some indexes destroy
 * the tile. Update keeps the starter-pack counter mirrored from the starterpack_counterdown found
 * in updateText.
 */
using UnityEngine;

public class DHStoreKit_Item : MonoBehaviour
{
    /// <summary>
    /// While false, updateText fills storekit_loaded_formattedPrice from its built-in table. When
    /// true, the existing price text is shown as it stands and the buy button is revealed.
    /// </summary>
    public bool storekit_loaded;

    public string storekit_loaded_title;

    public string storekit_loaded_formattedPrice;

    /// <summary>
    /// Parsed by press_button into a double for DHStorekit; text that does not parse becomes 0.
    /// </summary>
    public string storekit_price;

    public string storekit_moneda;

    public DHStorekit storekit;

    /// <summary>
    /// Index into IAPManager's lists. It selects title, coin amount, icon, fallback price, and
    /// whether the tile is destroyed.
    /// </summary>
    public int IAPProductsList_index;

    public string productidentifier;

    /// <summary>
    /// Plain packs only: 2 shows the money icon, 1 the gold icon with text gradient 7, and 3 hides
    /// both icons and the amount. Any other value leaves the icons as they are.
    /// </summary>
    public int type_product;

    public tk2dTextMesh pack_text;

    public tk2dTextMesh button_text;

    public tk2dTextMesh item_text;

    public tk2dTextMesh level_text;

    public tk2dTextMesh level2_text;

    public GameObject icon_money;

    public GameObject icon_gold;

    public bool starterpack;

    public GameObject starter_counter_obj;

    public tk2dTextMesh starterpack_countertext;

    public starterpack_counterdown starter_script;

    public tk2dTextMesh starterPack_power1_uds_text;

    public tk2dTextMesh starterPack_power2_uds_text;

    public tk2dTextMesh starterPack_power3_uds_text;

    public bool specialpack;

    public int special_pack_weapon_primary_id;

    public int special_pack_weapon_secundary_id;

    public int special_pack_weapon_level;

    public int special_pack_spankys;

    public int special_pack_hollowbullets;

    public int special_pack_radar;

    public int special_pack_dogs;

    public int special_pack_rockets;

    public int special_pack_gold;

    public int special_pack_money;

    public bool doublepack;

    public bool dailyconsumiblespack;

    public GameObject[] packs_icons;

    public tk2dTextMesh powerpack_1_text;

    public tk2dTextMesh powerpack_2_text;

    public tk2dTextMesh powerpack_3_text;

    /// <summary>
    /// 1 shows the deal badge; any other value hides it.
    /// </summary>
    public int isDeal;

    public GameObject dealicon;

    /// <summary>
    /// Above 0 shows the discount badge, for example "25%"; 0 or less hides it.
    /// </summary>
    public int porcentaje;

    public GameObject porcentageobj;

    public tk2dTextMesh porcentaje_value;

    public GameObject btn_buy;

    public bool isNEWSurvivalPack;

    public tk2dTextMesh ABvalue_money;

    public tk2dTextMesh ABvalue_gold;

    private void Start()
    {
        if (!storekit)
        {
            storekit = FindObjectOfType<DHStorekit>();
        }
    }

    private void Update()
    {
        // Acts only for a starter pack whose countdown script was found in updateText. Once the
        // last-chance flag or the "starterlastoffer" key is set, the counter is frozen at
        // 00:00:00. Otherwise it copies the countdown's text every frame.
        if (!starterpack || !(starter_script != null))
        {
            return;
        }
        if (DeadHunter.starterlastopportunidad || PlayerPrefs.GetInt("starterlastoffer", 0) == 1)
        {
            starterpack_countertext.text = "00:00:00";
        }
        else
        {
            starterpack_countertext.text = starter_script.countertext.text;
        }
        starterpack_countertext.Commit();
    }

    public void updateText()
    {
        Debug.Log("+++ DHStoreKit_Item:updateText " + storekit_loaded_title + " \n id== " + IAPProductsList_index);
        if (!storekit_loaded)
        {
            // Fallback path. hideIfIDEqual's Destroy takes effect at the end of the frame, so the
            // rest of this method still runs on a tile that is being removed. Indexes 13, 15 and
            // above 16 have no table entry and keep whatever price text they already held.
            storekit_loaded_title = IAPManager.GetTitle(IAPProductsList_index);
            hideIfIDEqual(IAPProductsList_index);
            switch (IAPProductsList_index)
            {
                case 0:
                    storekit_loaded_formattedPrice = "USD2.99";
                    break;
                case 1:
                    storekit_loaded_formattedPrice = "USD1.99";
                    break;
                case 2:
                    storekit_loaded_formattedPrice = "USD4.99";
                    break;
                case 3:
                    storekit_loaded_formattedPrice = "USD9.99";
                    break;
                case 4:
                    storekit_loaded_formattedPrice = "USD19.99";
                    break;
                case 5:
                    storekit_loaded_formattedPrice = "USD39.99";
                    break;
                case 6:
                    storekit_loaded_formattedPrice = "USD69.99";
                    break;
                case 7:
                    storekit_loaded_formattedPrice = "USD4.99";
                    break;
                case 8:
                    storekit_loaded_formattedPrice = "USD9.99";
                    break;
                case 9:
                    storekit_loaded_formattedPrice = "USD19.99";
                    break;
                case 10:
                    storekit_loaded_formattedPrice = "USD39.99";
                    break;
                case 11:
                    storekit_loaded_formattedPrice = "USD9.99";
                    break;
                case 12:
                    storekit_loaded_formattedPrice = "USD19.99";
                    break;
                case 14:
                    storekit_loaded_formattedPrice = "USD29.99";
                    break;
                case 16:
                    storekit_loaded_formattedPrice = "USD5.99";
                    break;
            }
            // A SetLanguageText component on the label handles translation when present; otherwise
            // the title is looked up as a language key directly.
            SetLanguageText languageText = pack_text.GetComponent<SetLanguageText>();
            if (languageText != null)
            {
                languageText.textKey = storekit_loaded_title;
                languageText.updatetext();
            }
            else
            {
                pack_text.text = LoadLanguage.gettext(storekit_loaded_title);
            }
        }
        else
        {
            // Loaded path: the store-supplied price text is kept, and only the title is refreshed
            // from IAPManager.
            SetLanguageText languageText = pack_text.GetComponent<SetLanguageText>();
            if (languageText != null)
            {
                languageText.textKey = IAPManager.GetTitle(IAPProductsList_index);
                languageText.updatetext();
            }
            else
            {
                pack_text.text = LoadLanguage.gettext(IAPManager.GetTitle(IAPProductsList_index));
            }
            if (btn_buy)
            {
                btn_buy.SetActive(value: true);
            }
        }
        button_text.text = storekit_loaded_formattedPrice;
        button_text.Commit();
        // The label shows one more than the stored level, so special_pack_weapon_level 2 reads
        // "LEVEL 3". A stored 0 leaves the labels untouched.
        if (specialpack && level_text != null && level2_text != null && special_pack_weapon_level != 0)
        {
            level_text.text = LoadLanguage.gettext("LEVEL") + " " + (special_pack_weapon_level + 1);
            level2_text.text = LoadLanguage.gettext("LEVEL") + " " + (special_pack_weapon_level + 1);
            level_text.Commit();
            level2_text.Commit();
        }
        // Until the "nIAP" key exists, special packs show and carry 20 of each of the three
        // power-ups, overriding inspector values. powerpack_2_text and powerpack_3_text must be
        // assigned whenever powerpack_1_text is.
        if (specialpack && powerpack_1_text != null && !PlayerPrefs.HasKey("nIAP"))
        {
            special_pack_spankys = 20;
            special_pack_radar = 20;
            special_pack_hollowbullets = 20;
            powerpack_1_text.text = "20";
            powerpack_1_text.Commit();
            powerpack_2_text.text = "20";
            powerpack_2_text.Commit();
            powerpack_3_text.text = "20";
            powerpack_3_text.Commit();
        }
        if (starterpack)
        {
            // Looked up again on every call. Without a countdown in the scene, the counter display
            // is hidden and Update stays idle.
            starter_script = FindObjectOfType<starterpack_counterdown>();
            if (starter_script != null)
            {
                if (starter_counter_obj != null)
                {
                    starter_counter_obj.SetActive(value: true);
                }
                // Same "nIAP" rule with 10 units each for the starter pack. Here only the labels
                // change, not any reward field.
                if (!PlayerPrefs.HasKey("nIAP") && starterPack_power1_uds_text != null)
                {
                    starterPack_power1_uds_text.text = "10";
                    starterPack_power1_uds_text.Commit();
                    starterPack_power2_uds_text.text = "10";
                    starterPack_power2_uds_text.Commit();
                    starterPack_power3_uds_text.text = "10";
                    starterPack_power3_uds_text.Commit();
                }
            }
            else if (starter_counter_obj != null)
            {
                starter_counter_obj.SetActive(value: false);
            }
        }
        // With the "nPack" key present, the new survival pack's labels and its special_pack_gold
        // and special_pack_money fields become 10 gold and 1500 money.
        if (specialpack && isNEWSurvivalPack && PlayerPrefs.HasKey("nPack"))
        {
            ABvalue_money.text = "+1500";
            ABvalue_gold.text = "+10";
            ABvalue_money.Commit();
            ABvalue_gold.Commit();
            special_pack_gold = 10;
            special_pack_money = 1500;
        }
        // Plain coin packs only: amount from IAPManager, icon by type_product, pack artwork, deal
        // badge and discount badge.
        if (!specialpack && !doublepack)
        {
            
            item_text.text = IAPManager.GetCoins(IAPProductsList_index) + string.Empty;
            item_text.Commit();
            switch (type_product)
            {
                case 2:
                    icon_money.SetActive(true);
                    icon_gold.SetActive(false);
                    item_text.textureGradient = 0;
                    item_text.Commit();
                    break;
                case 1:
                    icon_money.SetActive(false);
                    icon_gold.SetActive(true);
                    item_text.textureGradient = 7;
                    item_text.Commit();
                    break;
                case 3:
                    icon_money.SetActive(false);
                    icon_gold.SetActive(false);
                    item_text.gameObject.SetActive(value: false);
                    break;
            }
            int icon = IAPManager.GetIcon(IAPProductsList_index);
            // Icon numbers are 1-based: icon 1 enables packs_icons[0]. 0, negative values and
            // values beyond the array enable none. Icons enabled by earlier calls are not switched
            // off here.
            if (icon > 0 && icon <= packs_icons.Length)
            {
                packs_icons[icon - 1].SetActive(value: true);
            }
            if (isDeal == 1)
            {
                if (dealicon)
                {
                    dealicon.SetActive(value: true);
                }
            }
            else if (dealicon)
            {
                dealicon.SetActive(value: false);
            }
            if (porcentaje > 0)
            {
                if (porcentageobj)
                {
                    porcentageobj.SetActive(value: true);
                    porcentaje_value.text = porcentaje + "%";
                    porcentaje_value.Commit();
                }
            }
            else if (porcentageobj)
            {
                porcentageobj.SetActive(value: false);
            }
        }
    }

    public void press_button()
    {
        // The temp purchase fields on DHStorekit are filled before buyproduct so that call sees
        // this tile's currency and price. storekit is found in Start when not assigned in the
        // inspector.
        storekit.temp_compra_moneda = storekit_moneda;
        double result = 0.0;
        double.TryParse(storekit_price, out result);
        storekit.temp_compra_preciofinal = result;
        storekit.buyproduct(productidentifier);
    }

    private void hideIfIDEqual(int iap_ID)
    {
        // These four indexes remove the whole tile from the scene, not just hide it.
        if (iap_ID == 0 || iap_ID == 11 || iap_ID == 12 || iap_ID == 14)
        {
            Object.Destroy(base.gameObject);
        }
    }
}
