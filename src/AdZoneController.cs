/*
 * Runs a daily rewarded-video panel. On load it picks one of four Inspector reward lists, based on
 * how many days have passed since first launch and on the player's best weapon level. Each
 * completed ad-zone video then pays the next entry of that list. Progress lives in PlayerPrefs
 * ("CUR_ADS_TIMES", "Today_Show_Num", "CUR_DAY_NUM"), so it survives restarts and resets only when
 * AdTool reports a new day number. Awake must fill todayRewardList before OnEnable redraws the bar
 * and before any video callback indexes into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdZoneController : MonoBehaviour {
    public enum RewardType{ Cash,Gold,Weapon}
    /// <summary>
    /// One configurable payout, filled in from the Inspector lists below.
    /// </summary>
    [System.Serializable]
    public class VideoReward
    {
        [SerializeField]
        [Header( "奖励类别" )]
        RewardType adRewardType;

        /// <summary>
        /// Has two meanings: a currency amount for Cash and Gold, and an index into
        /// WeaponsManager.arma_name for Weapon.
        /// </summary>
        [Header("武器ID/货币数量")]
        [SerializeField]
        int AmountORWeaponID;

        /// <summary>
        /// Only read for Weapon rewards, to choose which slot the gifted weapon fills.
        /// </summary>
        [Header( "是否是主武器" )]
        [SerializeField]
        bool isPrimaryWeapon;

        /// <summary>
        /// Private, so only code inside VideoReward can call it.
        /// </summary>
        VideoReward(RewardType type,int amount=1,bool isPrimary=false) {
            adRewardType = type;
            AmountORWeaponID = amount;
            isPrimaryWeapon = isPrimary;
        }

        public RewardType AdRewardType {
            get {
                return adRewardType;
            }

            set {
                adRewardType = value;
            }
        }

        public int AdRewardAmount {
            get {
                return AmountORWeaponID;
            }

            set {
                AmountORWeaponID = value;
            }
        }

        public bool IsPrimaryWeapon {
            get {
                return isPrimaryWeapon;
            }

            set {
                isPrimaryWeapon = value;
            }
        }

        /// <summary>
        /// Pays the reward and then shows a popup. For Weapon the popup appears even when
        /// giftWeapon finds the weapon already owned and changes nothing.
        /// </summary>
        public void giveReward() {
            switch (adRewardType) {
                case RewardType.Cash:
                    addMoney(AmountORWeaponID);
                    AdTool.Instance.showPopupMessage("You got " + AmountORWeaponID + " cash from video!");
                    break;
                case RewardType.Gold:
                    addGold(AmountORWeaponID);
                    AdTool.Instance.showPopupMessage("You got " + AmountORWeaponID + " gold from video!");
                    break;
                case RewardType.Weapon:
                    giftWeapon(AmountORWeaponID, isPrimaryWeapon);
                    AdTool.Instance.showPopupMessage("You got " + WeaponsManager.arma_name[AmountORWeaponID] + " from video!");
                    break;
            }
        }

        /// <summary>
        /// Prefers a moneycontrol present in the scene. Without one it adds straight to the saved
        /// "money" value, for example 150 stored plus 10 saves 160.
        /// </summary>
        void addMoney(int moneyCount) {
            moneycontrol _moneycontrol = FindObjectOfType<moneycontrol>();
            if (_moneycontrol != null) {
                _moneycontrol.sumacoins(moneyCount, true);
            }
            else {
                int currentMoney = SaveLoadData.loadInt("money", 0) + moneyCount;
                SaveLoadData.saveInt("money", currentMoney, true);
            }
        }

        /// <summary>
        /// Same shape as addMoney, with goldcontrol in the scene; the fallback branch writes to the
        /// "gold" key.
        /// </summary>
        void addGold(int goldCount) {
            goldcontrol _gold = FindObjectOfType<goldcontrol>();
            if (_gold != null) {
                _gold.sumacoins(goldCount, true);
            }
            else {
                int currentGold = SaveLoadData.loadInt("gold", 0) + goldCount;
                SaveLoadData.saveInt("gold", currentGold, true);
            }
        }
        /// <summary>
        /// Does nothing but log when the weapon's "_unlocked" flag is already non-zero, so repeated
        /// gifts are harmless. Otherwise it sets all four status stats to 1, puts the weapon in the
        /// primary or secondary slot, marks it selected and unlocked. Weapon 5 also adds
        /// DeadHunter.shop_pack_consumibles_count to the saved "missiles".
        /// </summary>
        public void giftWeapon(int weaponID,bool isPrimary) {
            if (SaveLoadData.loadInt("weapon_" + weaponID + "_unlocked", 0) == 0) {
                string powerKey = "status_weapon_" + weaponID + "_power";
                string stabilityKey = "status_weapon_" + weaponID + "_stability";
                string capacityKey = "status_weapon_" + weaponID + "_capacity";
                string zoomKey = "status_weapon_" + weaponID + "_zoom";
                SaveLoadData.saveInt(powerKey, 1, true);
                SaveLoadData.saveInt(stabilityKey, 1, true);
                SaveLoadData.saveInt(capacityKey, 1, true);
                SaveLoadData.saveInt(zoomKey, 1, true);
                if (isPrimary) {
                    WeaponsManager.id_arma_primaria = weaponID;
                    SaveLoadData.saveInt("id_arma_primaria", weaponID);
                    SaveLoadData.saveInt("id_arma_selected", weaponID);
                    // Only the primary branch also updates the in-memory selected id; the
                    // secondary branch saves it alone.
                    WeaponsManager.id_arma_selected = weaponID;
                    int unlocked = 1;
                    SaveLoadData.saveInt("weapon_" + weaponID + "_unlocked", unlocked);
                }
                else {
                    WeaponsManager.id_arma_secundaria = weaponID;
                    SaveLoadData.saveInt("id_arma_secundaria", weaponID);
                    SaveLoadData.saveInt("id_arma_selected", weaponID);
                    int unlocked = 1;
                    SaveLoadData.saveInt("weapon_" + weaponID + "_unlocked", unlocked);
                }
                if (weaponID == 5) {
                    int missiles = SaveLoadData.loadInt("missiles", 0);
                    missiles += DeadHunter.shop_pack_consumibles_count;
                    SaveLoadData.saveInt("missiles", missiles);
                }
                Debug.Log("+++ Gift Gived: "+WeaponsManager.arma_name[weaponID]);
            }
            else {
                Debug.Log("+++ Gift "+WeaponsManager.arma_name[weaponID] + " Already Owned");
            }

        }
    }

    /// <summary>
    /// Reward slots per day; also the divisor for the progress bar and the cap in videoCallback.
    /// </summary>
    public int adsTotal;
    /// <summary>
    /// Videos allowed per day before the IAP tips replace the ad, unless a purchase was made today.
    /// </summary>
    public int notVIPAdNum;

    public GameObject closeAdZoneObj;
    public GameObject showAdBtnObj;

    public GameObject adZoneGameobject;

    /// <summary>
    /// The list chosen in SetTodayProgressBack. It must have at least adsTotal entries, and at
    /// least as many as the reward sprite and text arrays.
    /// </summary>
    List<VideoReward> todayRewardList;
    [Header("第一天奖励内容")]
    public List<VideoReward> listReward;
    [Header("第二天奖励内容")]
    public List<VideoReward> listReward2;
    [Header("第三天奖励内容")]
    public List<VideoReward> listReward3;
    [Header("第四天及以后奖励内容")]
    public List<VideoReward> listReward4;

    [HideInInspector]
    public float keySprites = 0.044f;

    [Header("4天的奖励内容，作为进度条的背景")]
    public GameObject[] fourDayRewardBackground;
    [HideInInspector]
    public Transform[] rewardSprites;
    [HideInInspector]
    public tk2dSprite[] rewardTk2dSprites;
    [HideInInspector]
    public tk2dTextMesh[] rewardTextMesh;
    public tk2dUIProgressBar progressBar;

    public GameObject UpperMenuObj, MainUIObj;

    public GameObject iapTips;

    #region Around Get Gold
    public tk2dTextMesh coungdown;
    public GameObject button_AD_Zone_Open;
    #endregion

    void Awake() {
        SetTodayProgressBack();
    }

    void Start() {
        Debug.Log("Today Num== " + AdTool.Instance.getTodayDayNum());
    }

    /// <summary>
    /// The reward-list index frozen for the current day, so the tier cannot change mid-day.
    /// </summary>
    int TodayShowNum {
        get {
            return PlayerPrefs.GetInt("Today_Show_Num", 0);
        }
        set {
            PlayerPrefs.SetInt("Today_Show_Num", value);
        }

    }

    /// <summary>
    /// Rewarded videos completed today; also the index of the next reward to pay.
    /// </summary>
    int CurAdsTimes {
        get {
            return PlayerPrefs.GetInt("CUR_ADS_TIMES", 0);
        }
        set {
            PlayerPrefs.SetInt("CUR_ADS_TIMES", value);
        }
    }

    /// <summary>
    /// Reading this has a side effect: it saves today's number, so only the first read on a new day
    /// returns true. It is read once, in SetTodayProgressBack.
    /// </summary>
    bool IsANewDay {
        get {
            if (PlayerPrefs.GetInt("CUR_DAY_NUM", 0) != AdTool.Instance.getTodayDayNum()) {
                PlayerPrefs.SetInt("CUR_DAY_NUM", AdTool.Instance.getTodayDayNum());
                return true;
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// True when the saved last purchase day equals AdTool's current day number.
    /// </summary>
    bool HasIAPToday {
        get {
            if (PlayerPrefs.GetInt("LATEST_IAP_DAY_NUM", 0) == AdTool.Instance.getTodayDayNum())
                return true;
            return false;
        }
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so todayRewardList and CurAdsTimes are already set when
    /// the bar is drawn.
    /// </summary>
    void OnEnable() {
        refreshProgress();
    }

    void Update() {
        UpdateCountDown();
    }

    /// <summary>
    /// Keeps the gold button in step with AdTool every frame. While the cooldown is at least 0.05
    /// it shows the rounded seconds (12.6 shows "13"), greys the button and turns off its collider.
    /// </summary>
    void UpdateCountDown() {
        button_AD_Zone_Open.SetActive(AdTool.GetGoldIsActive());

        if (button_AD_Zone_Open.activeSelf) {
            if (AdTool.WatchAdGetGoldCountDown >= 0.05f) {
                if (!coungdown.gameObject.activeSelf)
                    coungdown.gameObject.SetActive(true);
                coungdown.text = AdTool.WatchAdGetGoldCountDown.ToString("f0");
                button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color = Color.gray;
                button_AD_Zone_Open.GetComponent<BoxCollider>().enabled = false;
            }
            else {
                if (coungdown.gameObject.activeSelf)
                    coungdown.gameObject.SetActive(false);
                button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color = Color.white;
                button_AD_Zone_Open.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public void showAdZone() {
        Debug.Log("show Ad Zone");
        // On completion: credit 10 gold, record the use, then restart the cooldown that
        // UpdateCountDown displays.
        AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.LackGoldVideo, 999, () => { add10Gold(); AdTool.UpdateGetGoldNum(); AdTool.Instance.StartWatchAdGetGoldCountDown(); });
    }

    void add10Gold() {
        AdTool.Instance.addGoldInAdtoolVideo(10);
    }

    public void closeAdZone() {
        Debug.Log("close Ad Zone");
        UpperMenuObj.SetActive(true);
        MainUIObj.SetActive(true);
        adZoneGameobject.SetActive(false);
        return;
    }

    public void showIAPTips() {
        closeAdZoneObj.SetActive(false);
        showAdBtnObj.SetActive(false);
        iapTips.SetActive(true);
    }

    public void hideIAPTips() {
        closeAdZoneObj.SetActive(true);
        showAdBtnObj.SetActive(true);
        iapTips.SetActive(false);
    }

    public void goToIAPStore() {
    }

    /// <summary>
    /// Example: with notVIPAdNum 3, three videos done and no purchase today, the tips panel opens
    /// instead of a video.
    /// </summary>
    public void showAd() {
        if (!HasIAPToday && CurAdsTimes >= notVIPAdNum) {
            showIAPTips();
        }
        else
            AdTool.Instance.ShowAdAndVideo(AdTool.AdShowType.AdZoneVideo, -1, videoCallback);
    }

    /// <summary>
    /// Pays todayRewardList[CurAdsTimes] before incrementing, so slot 0 pays first. Once adsTotal
    /// is reached, further callbacks only refresh.
    /// </summary>
    void videoCallback() {
        if (CurAdsTimes < adsTotal) {
            todayRewardList[CurAdsTimes].giveReward();
            ++CurAdsTimes;
        }
        Debug.Log("+++ show ad,Cur Ads Time== " + CurAdsTimes);
        refreshProgress();
    }

    void refreshProgress() {
        // Fraction of today's slots used, for example 2 of 5 gives 0.4. At the cap the show button
        // is hidden.
        progressBar.Value = (1f / adsTotal) * CurAdsTimes;
        if (CurAdsTimes >= adsTotal) {
            showAdBtnObj.SetActive(false);
        }
    }

    /// <summary>
    /// Sets an icon and a label for each slot from todayRewardList at the same index. Weapon slots
    /// show the weapon name, and the others show the amount.
    /// </summary>
    void InitRewardContent() {
        for (int i = 0; i < rewardTk2dSprites.Length; ++i) {
            switch (todayRewardList[i].AdRewardType) {
                case RewardType.Cash:
                    rewardTk2dSprites[i].SetSprite("ui_billetes");
                    break;
                case RewardType.Gold:
                    rewardTk2dSprites[i].SetSprite("ui_lingoute");
                    break;
                case RewardType.Weapon:
                    rewardTk2dSprites[i].SetSprite("ui_m16");
                    break;
            }
        }
        for (int i = 0; i < rewardTextMesh.Length; ++i) {
            switch (todayRewardList[i].AdRewardType) {
                case RewardType.Cash:
                    rewardTextMesh[i].text = todayRewardList[i].AdRewardAmount.ToString();
                    rewardTextMesh[i].Commit();
                    break;
                case RewardType.Gold:
                    rewardTextMesh[i].text = todayRewardList[i].AdRewardAmount.ToString();
                    rewardTextMesh[i].Commit();
                    break;
                case RewardType.Weapon:
                    rewardTextMesh[i].text = WeaponsManager.arma_name[todayRewardList[i].AdRewardAmount];
                    rewardTextMesh[i].Commit();
                    break;
            }
        }
    }

    /// <summary>
    /// Counts days since the first recorded launch, for example first day 100 and today 105 gives
    /// 5. From day 3 on, the tier follows weapon level instead: at least weapon 8's level gives 3,
    /// below it gives 2, and also below weapon 18's level gives 1. The result is stored only on a
    /// new day; later launches that day reuse TodayShowNum.
    /// </summary>
    void SetTodayProgressBack() {
        if (!PlayerPrefs.HasKey("FIRST_DAY_LOGIN"))
            PlayerPrefs.SetInt("FIRST_DAY_LOGIN", AdTool.Instance.getTodayDayNum());
        int dayNum = AdTool.Instance.getTodayDayNum() - PlayerPrefs.GetInt("FIRST_DAY_LOGIN", 0);
        Debug.Log("+++ FirstDayLogin== " + PlayerPrefs.GetInt("FIRST_DAY_LOGIN", 0) + "\nToday Num== " + AdTool.Instance.getTodayDayNum() + "\nRun time Day== " + dayNum);

        if (dayNum > 2) {
            if (AdTool.Instance.MaxOwnWeaponLevel < AdTool.Instance.getLevelByWeaponID(8)) {
                //weapon 8
                dayNum = 2;
            }
            if (AdTool.Instance.MaxOwnWeaponLevel < AdTool.Instance.getLevelByWeaponID(18)) {
                //weapon 18
                dayNum = 1;
            }
            // Checked last, so it overrides the two lower settings when the player's level
            // qualifies.
            if (AdTool.Instance.MaxOwnWeaponLevel >= AdTool.Instance.getLevelByWeaponID(8)) {
                dayNum = 3;
            }
        }

        if (IsANewDay) {
            TodayShowNum = dayNum;
            CurAdsTimes = 0;
        }
        else {

            dayNum = TodayShowNum;
        }

        // 0 to 2 select the first three lists; any other value, including 3, uses listReward4.
        switch (dayNum) {
            case 0:
                todayRewardList = listReward;
                break;
            case 1:
                todayRewardList = listReward2;
                break;
            case 2:
                todayRewardList = listReward3;
                break;
            default:
                todayRewardList = listReward4;
                break;
        }
        setBackground(dayNum);

    }

    /// <summary>
    /// Shows only the background whose index equals the day. Values above 3 also light index 3,
    /// matching the default reward list.
    /// </summary>
    void setBackground(int dayNumRun) {
        Debug.LogError("+++ setBackground,dayRunNum== " + dayNumRun);
        for (int i = 0; i < fourDayRewardBackground.Length; ++i) {
            if (i == dayNumRun)
                fourDayRewardBackground[i].SetActive(true);
            else
                fourDayRewardBackground[i].SetActive(false);
        }
        if (dayNumRun > 3)
            fourDayRewardBackground[3].SetActive(true);
    }

    /// <summary>
    /// Spaces each sprite keySprites apart in x from sprite 0, for example sprite 2 sits at x0 +
    /// 0.088, keeping its own y and z.
    /// </summary>
    void setRewardSprites() {
        for (int i = 1; i < rewardSprites.Length;++i) {
            rewardSprites[i].localPosition = new Vector3(rewardSprites[0].localPosition.x + (i * keySprites), rewardSprites[i].localPosition.y, rewardSprites[i].localPosition.z);
        }
    }
}
