/*
 * Runs the intro front end of the game: an optional banner, simulated loading bars, an optional
 * login panel, a slideshow of story pictures and an avatar panel, and it can also load a mission
 * file into LoadMission's static fields. Control passes between stages through coroutines that
 * wait a configured number of seconds and through DOTween completion callbacks that call the next
 * step. The loading stage draws steps from two inspector lists, alternating between them, and
 * refills them from backup copies for each tip. The indices, the alternation flag and the Timer
 * fields are shared by these callbacks, so each stage relies on the one before it having set them.
 * carga_mision is static: it resets every LoadMission field it sets, then fills them from a
 * semicolon-separated text source found by region, type and mission number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryControl : MonoBehaviour
{
    /// <summary>
    /// Seconds the banner object stays up before BaRongBaChiDelay moves on.
    /// </summary>
    [Header("八荣八耻显示时间")]
    public float baRongTime = 2f;

    /// <summary>
    /// Banner object; it is hidden before the story is shown.
    /// </summary>
    public GameObject baRongBaChi;

    [Header("加载到剧情模式的时间")]
    public float loadToStoryTime = 1f;

    [Header("加载到登陆界面的时间")]
    public float loadToLoginTime = 1f;

    [Header("弹出框时间")]
    public float popupTipsTime = 2f;

    [Header("登陆框上浮时间")]
    public float popupUpTime = 1f;

    [Header("显示出来的时间")]
    public float showTime = 0.5f;

    [Header("隐去的时间")]
    public float hideTime = 0.5f;

    [Header("剧情按钮失效时间")]
    public float storyInvalidTime = 2f;

    [Header("模拟加载时间")]
    public float loadingTime = 10f;

    public GameObject loadToGameObj;

    public GameObject loadToStoryObj;

    [Header("是否显示登录界面")]
    public bool shouldShowLoginUI;               

    /// <summary>
    /// Set true on the login or skip-login paths and false by ClickStartBtn; in the shown code it
    /// only chooses which message ClickLoading logs.
    /// </summary>
    private bool isLoadToStory = false;

    /// <summary>
    /// Alternation flag for GetData: 0 means the next step is taken from loadProcessList first, 1
    /// means from delayTimeList first. It is not reset between tips.
    /// </summary>
    private int state = 0;

    #region Login

    [Header("Login")]
    public GameObject loginObj;                  //登陆界面

    public Transform popup;                      //弹出框

    public GameObject PopupTips;                 //弹出提示框

    public GameObject startBtn;

    public Toggle SureToggle;                    //同意条款按钮

    #endregion

    #region LoadingTips

    public GameObject loadingProcessBg;

    [Header("LoadingTips")]
    public GameObject bg;

    /// <summary>
    /// Index into StorySprites of the picture on screen; ClickStoryBtn advances it and the fade
    /// callback reads it.
    /// </summary>
    private int _curStoryIndex = 0;

    public Ease Ease;

    public Image loading_Image;

    /// <summary>
    /// Each entry is one loading cycle: the bar refills from zero once per tip, and the list's
    /// count is also the divisor in Start.
    /// </summary>
    [Header("加载提示(填几个提示就会有几次loading条)")]
    public List<string> loadingTips;             //加载提示

    public Text loadingTips_Text;

    public Text loadingProcessNum_Text;

    /// <summary>
    /// Holds only the most recently created loading tween; each chained SimulateLoad call
    /// overwrites it.
    /// </summary>
    private Tweener tweener;

    public GameObject loadingTipsObj;

    /// <summary>
    /// Steps with addProcess above zero fill the bar; GetData removes entries from the front, so
    /// the list is empty after each tip until ResetList02 refills it.
    /// </summary>
    [Header("模拟加载的进度(loadProcessList要比delayTimeList多)")]
    public List<RandomLoad> loadProcessList;

    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList;

    public Text loadingRes_Text;

    private string _tips;

    /// <summary>
    /// Backup copies filled once by ResetList in Start, and used by ResetList02 to restore both
    /// step lists before each later tip.
    /// </summary>
    private List<RandomLoad> oldLoadProcessList = new List<RandomLoad>();

    private List<RandomLoad> oldDelayTimeList = new List<RandomLoad>();

    #endregion //LoadingTips

    #region Story

    [Header("Story")]
    public GameObject storyObj;                 //剧情模式     

    public Image StorySprite;

    [Header("要显示的剧情图片")]
    public List<Sprite> StorySprites;              //入侵的剧情图片

    public GameObject nextObj;

    /// <summary>
    /// Index into loadingTips of the tip being shown; it is raised when both step lists run dry.
    /// </summary>
    private int _curTipIndex = 0;
    private float _perTipTime = 0;

    [Header("资源大小")]
    public float MaxResNum = 20;

    #endregion

    /// <summary>
    /// Each stage starts one of these timers on entry and ends it on exit, in pairs such as tip0 to
    /// tip1 or story0 to story1.
    /// </summary>
    private Timer tip0Timer = new Timer();
    private Timer tip1Timer = new Timer();
    private Timer tip2Timer = new Timer();
    private Timer tip3Timer = new Timer();
    private Timer startBtnTimer = new Timer();
    private Timer loginTimer = new Timer();
    private Timer story0Timer = new Timer();
    private Timer story1Timer = new Timer();
    private Timer story2Timer = new Timer();
    private Timer story3Timer = new Timer();
    private Timer story4Timer = new Timer();
    private Timer story5Timer = new Timer();
    private Timer AvatarTimer = new Timer();

    /// <summary>
    /// Region and mission number that load_scene_trial passes to carga_mision, with mission type 4
    /// between them.
    /// </summary>
    [Header("关卡配置文件ID")]
    public int missionFile_Num1 = 5;

    public int missionFile_Num3 = 1;

    public int weapon_ID = 5;

    /// <summary>
    /// Used as a suffix for save keys and for the preview room name; with 2 the preview scene is
    /// "room2".
    /// </summary>
    [Header("加载哪个演示区域")]
    public int previewSceneNum = 2;

    void Awake()
    {
        // Runs in Awake, so the SDK is set up before any Start method in the scene.
        SwiftSDK.initSdk();
    }

    void Start()
    {
        // Set before anything else; load_scenepreview reads this flag to choose between intro0 and
        // a preview room.
        DeadHunter.HasPassFirstPreviewScene = true;

        // Must run before any GetData call, since the backups are copied from the inspector lists
        // while they are still full. If loadingTips is empty, the float division on the next line
        // yields infinity instead of throwing.
        ResetList();
        //这个关卡赋值为每个Tips显示的时间
        _perTipTime = loadingTime / loadingTips.Count;

        // The flag is written and then read back at once, so the branch below is chosen from the
        // value just stored.
        PlayerPrefs.SetInt("openallmodes", 1);      //统一解锁所有模式

        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            // On a Chinese system the banner stays up for baRongTime before the next step; other
            // languages go straight to the intro0 scene.
            if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                StartCoroutine(BaRongBaChiDelay());
            }
            else
            {
                Application.LoadLevel("intro0");
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                StartCoroutine(BaRongBaChiDelay());
            }
            else
            {
                baRongBaChi.SetActive(false);
                StartCoroutine(DelayShowStory());
            }
        }
    }

    public void ClickLoadingTips()
    {
        Debug.Log("+++++++++++++++++++++++LD5++++++++++++++++++++++");
    }

    public void ClickBa()
    {
        Debug.Log("+++++++++++++++++++++++LD1++++++++++++++++++++++");
    }

    /// <summary>
    /// Logs one of two markers, depending on whether the login path has been taken.
    /// </summary>
    public void ClickLoading()
    {
        if (isLoadToStory)
        {
            Debug.Log("+++++++++++++++++++++++LD3++++++++++++++++++++++");
        }
        else
        {
            Debug.Log("+++++++++++++++++++++++LD2++++++++++++++++++++++");
        }
    }

    public void ClickLoading02()
    {
        Debug.Log("+++++++++++++++++++++++LD4++++++++++++++++++++++");
    }

    /// <summary>
    /// Appends instead of replacing, so a second call would double every backup entry.
    /// </summary>
    private void ResetList()
    {
        for (int i = 0; i < delayTimeList.Count; i++)
        {
            oldDelayTimeList.Add(delayTimeList[i]);
        }

        for (int i = 0; i < loadProcessList.Count; i++)
        {
            oldLoadProcessList.Add(loadProcessList[i]);
        }
    }

    /// <summary>
    /// Refills the working lists in their original order so the next tip replays the same steps. It
    /// appends, which is only correct because GetData has emptied both lists before this runs.
    /// </summary>
    private void ResetList02()
    {
        for (int i = 0; i < oldDelayTimeList.Count; i++)
        {
            delayTimeList.Add(oldDelayTimeList[i]);
        }

        for (int i = 0; i < oldLoadProcessList.Count; i++)
        {
            loadProcessList.Add(oldLoadProcessList[i]);
        }
    }

    /// <summary>
    /// Waits for the banner time, then reads the flag again: if it is set the intro0 scene loads,
    /// otherwise the banner hides and the story sequence starts.
    /// </summary>
    public IEnumerator BaRongBaChiDelay()
    {
        yield return new WaitForSeconds(baRongTime);

        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            Application.LoadLevel("intro0");
        }
        else
        {
            baRongBaChi.SetActive(false);
            StartCoroutine(DelayShowStory());
            Debug.Log("++++++++++++++Aftar Barongbachi++++++++++++++++++");
        }
    }

    /// <summary>
    /// Takes the next step off the front of one list and flips state so the two lists alternate,
    /// falling back to the other list when one is empty. With loadProcessList [A,B,C] and
    /// delayTimeList [D,E] from state 0, the calls return A, D, B, E, C, then null.
    /// </summary>
    RandomLoad GetData()
    {
        //0是进度条,1是延迟
        if (state == 1)
        {
            // Falls back to a progress step only when no delay step is left; state still goes to
            // 0, so the next call tries progress again.
            if (delayTimeList.Count > 0)
            {
                int index = 0;
                var temp = delayTimeList[index];
                delayTimeList.RemoveAt(index);
                state = 0;
                return temp;
            }

            else if (loadProcessList.Count > 0)
            {
                int index = 0;
                var temp = loadProcessList[index];
                loadProcessList.RemoveAt(index);
                state = 0;
                return temp;
            }

            else
            {
                return null;
            }
        }
        else
        {
            // Falls back to a delay step only when no progress step is left; state still goes to
            // 1.
            if (loadProcessList.Count > 0)
            {
                int index = 0;
                var temp = loadProcessList[index];
                loadProcessList.RemoveAt(index);
                state = 1;
                return temp;
            }

            else if (delayTimeList.Count > 0)
            {
                int index = 0;
                var temp = delayTimeList[index];
                delayTimeList.RemoveAt(index);
                state = 1;
                return temp;
            }

            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Starts the first loading cycle: shows the current tip text and begins the step chain. If
    /// both lists are empty, nothing is tweened and tip0Timer is not started.
    /// </summary>
    void ShowLoadingTips()
    {
        loadingTipsObj.SetActive(true);
        loadingTips_Text.text = loadingTips[_curTipIndex];

        // Later steps are pulled from each tween's OnComplete, not from here.
        var data = GetData();

        if (data != null)
        {
            SimulateLoad(data);
            tip0Timer.Start();
        }
    }

    /// <summary>
    /// Runs one step as a tween and chains the next step from its completion, so the whole loading
    /// sequence is a chain of callbacks and not a loop. An addProcess of zero or less is a pause; a
    /// positive value moves the bar forward by that amount.
    /// </summary>
    void SimulateLoad(RandomLoad randomLoad)
    {
        // Pause step: the tween runs from the current fill to the same fill, so the bar holds
        // still for the duration. No SetEase is applied, so DOTween's default ease is used.
        if (randomLoad.addProcess <= 0)
        {
            var duration = randomLoad.duration;

            // A fill of 0.4567 is shown as "45.67%".
            tweener = DOTween.To(() => loading_Image.fillAmount, x =>
            {
                loading_Image.fillAmount = x;
                loadingProcessNum_Text.text = (x * 100f).ToString("f2") + "%";
            }, loading_Image.fillAmount, duration).OnComplete(() =>
            {
                // Pulls the next step; a null result means this tip's steps are used up.
                var data = GetData();
                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    _curTipIndex++;
                    // Tips are exhausted, so the bar and its texts are hidden and the start button
                    // is shown. tip3Timer is ended whatever tip count was set.
                    if (_curTipIndex >= loadingTips.Count)
                    {
                        startBtn.SetActive(true);
                        loadingProcessBg.SetActive(false);
                        loading_Image.gameObject.SetActive(false);
                        loadingTips_Text.gameObject.SetActive(false);
                        loadingProcessNum_Text.gameObject.SetActive(false);
                        loadingRes_Text.gameObject.SetActive(false);
                        tip3Timer.End();
                        startBtnTimer.Start();
                    }
                    else
                    {
                        // The next tip starts from an empty bar, and the step lists are refilled
                        // before GetData is called. state keeps its last value, so with three
                        // progress steps and two delays the second tip begins with a delay step.
                        loading_Image.fillAmount = 0f;
                        loadingTips_Text.text = loadingTips[_curTipIndex];
                        ResetList02();
                        data = GetData();
                        if (data != null)
                        {
                            SimulateLoad(data);
                            // Timers are switched only for tip indices 1 to 3; later tips do not
                            // change them.
                            switch (_curTipIndex)
                            {
                                case 1:
                                    tip0Timer.End();
                                    tip1Timer.Start();
                                    break;
                                case 2:
                                    tip1Timer.End();
                                    tip2Timer.Start();
                                    break;
                                case 3:
                                    tip2Timer.End();
                                    tip3Timer.Start();
                                    break;
                            }
                        }
                    }
                }
            });
        }
        else
        {
            // Moves the bar forward from where the last step left it; for example, 0.3 plus an
            // addProcess of 0.25 gives a target of 0.55, reached over the step's duration with the
            // Ease set in the inspector.
            float target = loading_Image.fillAmount + randomLoad.addProcess;
            float duration = randomLoad.duration;
            tweener = DOTween.To(() => loading_Image.fillAmount, x =>
            {
                loading_Image.fillAmount = x;
                loadingProcessNum_Text.text = (x * 100f).ToString("f2") + "%";
                // Shows this step's own tips string beside the bar on every tween update.
                loadingRes_Text.text = randomLoad.tips;
            }, target, duration).OnComplete(() =>
            {
                // Same completion logic as the pause branch: chain the next step, or move to the
                // next tip, or finish.
                var data = GetData();
                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    _curTipIndex++;
                    // When the last tip ends, the loading widgets are hidden and the start button
                    // takes over.
                    if (_curTipIndex >= loadingTips.Count)
                    {
                        startBtn.SetActive(true);
                        loadingProcessBg.SetActive(false);
                        loading_Image.gameObject.SetActive(false);
                        loadingTips_Text.gameObject.SetActive(false);
                        loadingProcessNum_Text.gameObject.SetActive(false);
                        loadingRes_Text.gameObject.SetActive(false);
                        tip3Timer.End();
                        startBtnTimer.Start();
                    }
                    else
                    {
                        // Resets for the next tip just as the pause branch does, including the
                        // refill and the timer handoff.
                        loading_Image.fillAmount = 0f;
                        loadingTips_Text.text = loadingTips[_curTipIndex];
                        ResetList02();
                        data = GetData();
                        if (data != null)
                        {
                            SimulateLoad(data);
                            switch (_curTipIndex)
                            {
                                case 1:
                                    tip0Timer.End();
                                    tip1Timer.Start();
                                    break;
                                case 2:
                                    tip1Timer.End();
                                    tip2Timer.Start();
                                    break;
                                case 3:
                                    tip2Timer.End();
                                    tip3Timer.Start();
                                    break;
                            }
                        }
                    }
                }
            }).SetEase(Ease);
        }
    }

    /// <summary>
    /// Button
    /// </summary>
    public void ClickStartBtn()
    {
        // Closes the loading tips and shows the loading overlay. In the shown code it does not
        // start any coroutine.
        isLoadToStory = false;

        loadingTipsObj.SetActive(false);
        loadToStoryObj.SetActive(true);

        startBtnTimer.End();
    }
    /// <summary>
    /// Delay
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayShowLogin()
    {
        // The loading overlay stays up for loadToLoginTime before it is hidden.
        yield return new WaitForSeconds(loadToLoginTime);

        loadToStoryObj.SetActive(false);

        // With the login panel turned off, skipLoginUI goes straight to the story, as an accepted
        // login would.
        if (shouldShowLoginUI == false)
        {
            skipLoginUI();
            yield break;
        }
        loginObj.SetActive(true);

        // Slides the popup to world-space Y 0 over popupUpTime.
        popup.transform.DOMoveY(0, popupUpTime);

        loginTimer.Start();
    }

    /// <summary>
    /// Delay
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayShowStory()
    {
        // The loading overlay is shown by the caller; the story panel appears after
        // loadToStoryTime.
        yield return new WaitForSeconds(loadToStoryTime);

        storyObj.SetActive(true);

        // Shows the picture at the current index, which is 0 on the first call.
        ShowStory(_curStoryIndex);
        // Locks the next button for storyInvalidTime, so the first picture cannot be skipped at
        // once.
        StartCoroutine(StoryBtnDelay());
        story0Timer.Start();
    }

    public void ClickToggle()
    {
        Debug.Log(SureToggle.isOn);
    }

    public void ClickLoginBtn()
    {
        // Login goes ahead only when the terms toggle is on; otherwise a tip pops up for
        // popupTipsTime.
        if (SureToggle.isOn)
        {
            isLoadToStory = true;

            loginObj.SetActive(false);
            loadToStoryObj.SetActive(true);

            StartCoroutine(DelayShowStory());

            loginTimer.End();
        }
        else
        {
            // The activeSelf check keeps repeated clicks from starting more hide coroutines while
            // the tip is already showing.
            if (PopupTips.activeSelf == false)
            {
                PopupTips.SetActive(true);

                StartCoroutine(Delay());
            }
        }
    }

    void skipLoginUI()
    {
        isLoadToStory = true;

        loginObj.SetActive(false);
        loadToStoryObj.SetActive(true);

        StartCoroutine(DelayShowStory());
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(popupTipsTime);

        PopupTips.SetActive(false);
    }

    /// <summary>
    /// 点击剧情模式下一个图片
    /// </summary>
    public void ClickStoryBtn()
    {
        // Hands the stage timer from the current picture to the next one; after index 5 no new
        // timer starts.
        switch (_curStoryIndex)
        {
            case 0:
                story0Timer.End();
                story1Timer.Start();
                break;
            case 1:
                story1Timer.End();
                story2Timer.Start();
                break;
            case 2:
                story2Timer.End();
                story3Timer.Start();
                break;

            case 3:
                story3Timer.End();
                story4Timer.Start();
                break;
            case 4:
                story4Timer.End();
                story5Timer.Start();
                break;
            case 5:
                story5Timer.End();
                break;
        }

        // The index is raised before the fade, and the fade's callback reads the field when it
        // completes, so ShowStory gets the new index.
        _curStoryIndex++;
        // After the last picture the story panel closes and the avatar panel opens, with no fade
        // out.
        if (_curStoryIndex >= StorySprites.Count)
        {
            AfterShowStoryPics();
        }
        else
        {
            // Fades to transparent over hideTime, then swaps the sprite and fades it back in.
            // Setting the color replaces the RGB with white, so any tint on the image is lost.
            DOTween.To(() => StorySprite.color.a, x => StorySprite.color = new Color(1, 1, 1, x), 0, hideTime).
                OnComplete(() => ShowStory(_curStoryIndex));
        }

        // Locks input again for each picture; with the defaults, the 2-second lock outlasts the
        // 0.5-second fade out plus the 0.5-second fade in.
        StartCoroutine(StoryBtnDelay());
    }

    /// <summary>
    /// Hides the next indicator and disables the picture's Button for storyInvalidTime, then turns
    /// both back on.
    /// </summary>
    IEnumerator StoryBtnDelay()
    {
        nextObj.SetActive(false);
        StorySprite.GetComponent<Button>().enabled = false;
        
        yield return new WaitForSeconds(storyInvalidTime);

        StorySprite.GetComponent<Button>().enabled = true;
        nextObj.SetActive(true);
    }
    /// <summary>
    /// 显示剧情图片
    /// </summary>
    /// <param name="index"></param>
    void ShowStory(int index)
    {
        // Throws if index is outside StorySprites; ClickStoryBtn only calls this while the index
        // is below the count.
        StorySprite.sprite = StorySprites[index];
        // Fades alpha from its current value to 1, so a picture faded out by ClickStoryBtn comes
        // back in over showTime.
        DOTween.To(() => StorySprite.color.a, x => StorySprite.color = new Color(1, 1, 1, x), 1, showTime);
    }
    
    /// <summary>
    /// Ends the story: hides its panel and opens the avatar panel, which starts AvatarTimer.
    /// </summary>
    void AfterShowStoryPics()
    {
        storyObj.SetActive(false);
        showAvatarUI();
    }

    ///加载预览场景
    private void load_scenepreview()
    {
        // Start sets this flag true, so unless it is later cleared, this path loads intro0, and
        // only once the weapon trial scenes are passed; otherwise nothing loads.
        if (DeadHunter.HasPassFirstPreviewScene)
        {
            if (TrialDataSave.HasPassWeaponTrialScenes)
            {
                Application.LoadLevel("intro0");
            }
        }
        else
        {
            // Preview path: sets the static preview flags before the load so the room scene can
            // read them, and loads "room" plus the preview number.
            loadToStoryObj.SetActive(true);
            DeadHunter.MODE_SCENEPREVIEW = true;
            DeadHunter.SCENEPREVIEW = previewSceneNum;
            Application.LoadLevel("room" + previewSceneNum);
        }
    }

    private void load_scene_trial()
    {
        // Marks the mission type as 4, both in the static field and in a save slot keyed by the
        // preview number.
        LoadMission.last_type_mission_selected = 4;

        SaveLoadData.saveInt("last_type_mission_selected" + previewSceneNum, 4, false);
        
        // carga_mision resets armamento_especifico and the temporal weapon fields to false and 0,
        // so the trial weapon values must be set after this call, as they are below.
        carga_mision("", missionFile_Num1, 4, missionFile_Num3);
        
        LoadMission.armamento_especifico = true;
        LoadMission.temporal_arma_cedida_id = weapon_ID;
        // Every stat of the lent weapon is set to level 4.
        LoadMission.temporal_level_power_arma_cedida = 4;
        LoadMission.temporal_level_capacity_arma_cedida = 4;
        LoadMission.temporal_level_stability_arma_cedida = 4;
        LoadMission.temporal_level_zoom_arma_cedida = 4;

        // mission_map comes from the loaded file. The daily-play flag is cleared, and the
        // games-played count is copied into a key for that map.
        if (LoadMission.last_type_mission_selected == 4 && SaveLoadData.loadInt("couldplay_daily_" + previewSceneNum, 0) != 0)
        {
            SaveLoadData.saveInt("couldplay_daily_" + previewSceneNum, 0, false);
            int partidasjugadas = SaveLoadData.loadInt("partidasjugadas_" + previewSceneNum, 0);
            SaveLoadData.saveInt("last_partidasjugadas_" + LoadMission.mission_map, partidasjugadas, false);
        }
        DeadHunter.MODE_LEVEL_EDITOR = false;
        DeadHunter.is_ui_window_opened = true;
        // Adds 1 to the saved click count and to the static games-played counter before the game
        // scene loads.
        int clics = PlayerPrefs.GetInt("clics", 0);
        PlayerPrefs.SetInt("clics", clics + 1);
        DeadHunter.partidasjugadas++;
        load_game_scene();    //进游戏
    }

    private void load_game_scene()
    {
        // The scene name is fixed to "room5", whatever mission was loaded.
        string scenename = "room5";
 
        Application.LoadLevel(scenename);
    }

    /// <summary>
    /// Loads a mission description into LoadMission's static fields. Zero arguments become 1. A
    /// non-empty manualfilename is read from disk under the region and type folders; otherwise the
    /// file is named from the three numbers. Any exception is caught and only logged.
    /// </summary>
    public static void carga_mision(string manualfilename, int region, int typemission, int numberofmision)
    {
        try
        {
            if (region == 0)
            {
                region = 1;
            }
            if (typemission == 0)
            {
                typemission = 1;
            }
            if (numberofmision == 0)
            {
                numberofmision = 1;
            }
            StreamReader streamReader;
            // A manual file is read from SaveMissions.filepath plus
            // "scenes/region/type/manualfilename", after checkpath has run.
            if (manualfilename != string.Empty)
            {
                SaveMissions.checkpath();
                string path = string.Concat(new object[]
				{
					SaveMissions.filepath,
					"scenes/",
					region,
					"/",
					typemission,
					"/",
					manualfilename
				});
                streamReader = new StreamReader(path);
            }
            else
            {
                // For region 5, type 4 and number 1 this builds "scenes/5/4/mission_5_4_1".
                string resourcePath = string.Concat(new object[]
				{
					"scenes/",
					region,
					"/",
					typemission,
					"/mission_",
					region,
					"_",
					typemission,
					"_",
					numberofmision
				});
                // When resource loading is on, a valid asset-bundle copy is used first, and
                // Resources is the fallback; when it is off, the same relative path plus ".txt" is
                // read from disk.
                if (DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
                {
                    AssetBundle assetBundle = AssetBundleManager.getAssetBundle();
                    TextAsset textAsset = new TextAsset();
                    bool loadFromResources = true;
                    // The bundle copy is used only when a bundle exists, the
                    // FirstLoadFromAssetBundle flag is set, and LoadMission.checkmission accepts
                    // the text; otherwise loadFromResources stays true.
                    if (assetBundle && DeadHunter.FirstLoadFromAssetBundle)
                    {
                        string assetName = string.Concat(new object[]
						{
							"mission_",
							region,
							"_",
							typemission,
							"_",
							numberofmision
						});
                        TextAsset cachedAsset = assetBundle.Load(assetName, typeof(TextAsset)) as TextAsset;
                        if (cachedAsset)
                        {
                            bool isValid = LoadMission.checkmission(cachedAsset.text);
                            Debug.LogWarning("carga_mision FROM CACHE, CHECKED:" + isValid);
                            if (isValid)
                            {
                                Debug.Log("carga_mision, CACHE ASSET BUNDLE:" + assetName);
                                textAsset = cachedAsset;
                                loadFromResources = false;
                            }
                        }
                    }
                    if (loadFromResources)
                    {
                        textAsset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
                        // In the zombie multiplayer mode the Resources result is replaced by a
                        // file under "scenes/beZombie/region/mission_number", which has no type
                        // folder.
                        if (DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE)
                        {
                            resourcePath = string.Concat(new object[]
							{
								"scenes/beZombie/",
								region,
								"/mission_",
								numberofmision
							});
                            textAsset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
                            Debug.LogWarning("cargandomultiplayer mission:" + resourcePath);
                        }
                        LoadMission.checkmission(textAsset.text);
                    }
                    // The text asset's bytes are wrapped in a MemoryStream so every source is read
                    // through the same StreamReader loop.
                    MemoryStream input = new MemoryStream(textAsset.bytes);
                    streamReader = new StreamReader(input);
                }
                else
                {
                    streamReader = new StreamReader(SaveMissions.filepath + resourcePath + ".txt");
                }
            }
            // All mission fields are reset before parsing, so values and lists from an earlier
            // mission do not leak into this one. Any exception thrown before this point leaves the
            // earlier values in place.
            LoadMission.number_mission = numberofmision;
            LoadMission.mission_map = region;
            LoadMission.mission_id = 0;
            LoadMission.mission_type = 0;
            LoadMission.mission_daytext = string.Empty;
            LoadMission.mission_description = string.Empty;
            LoadMission.mission_reward = 0;
            LoadMission.mission_recomended_power = 0f;
            LoadMission.mission_recomended_stability = 0f;
            LoadMission.mission_recomended_zoom = 0f;
            LoadMission.mission_recomended_capacity = 0;
            LoadMission.mission_zombies_objetive = 0;
            LoadMission.mission_recomended_infrared = 0f;
            LoadMission.human_died_permitted = 0;
            LoadMission.unblock_next_type = 0;
            LoadMission.unblock_next_map = 0;
            LoadMission.initialposXoffset = 0f;
            LoadMission.initialrotation = default(Vector3);
            LoadMission.SpawnPlayerID = 0;
            LoadMission.helicopter = 0;
            LoadMission.helicopterTime = 0;
            LoadMission.CarPathId = 0;
            LoadMission.aumento_rank = 0f;
            LoadMission.mission_recomended_obligatorio = 0;
            LoadMission.mission_id_superzombie = 0;
            // New list instances replace the old ones instead of clearing them, so any code
            // holding the old lists keeps the earlier data.
            LoadMission.person_initial_position = new List<int>();
            LoadMission.person_objetive_position = new List<int>();
            LoadMission.waypoint_intermedio_1 = new List<int>();
            LoadMission.waypoint_intermedio_2 = new List<int>();
            LoadMission.waypoint_intermedio_3 = new List<int>();
            LoadMission.person_initial_rotation = new List<float>();
            LoadMission.person_type_human = new List<int>();
            LoadMission.person_initial_animation_id = new List<int>();
            LoadMission.person_cuerpo = new List<int>();
            LoadMission.is_objetive = new List<int>();
            LoadMission.initial_speed = new List<float>();
            LoadMission.start_to_up = new List<float>();
            LoadMission.start_to_walk = new List<float>();
            LoadMission.waittimes0 = new List<float>();
            LoadMission.waittimes1 = new List<float>();
            LoadMission.waittimes2 = new List<float>();
            LoadMission.armamento_especifico = false;
            LoadMission.temporal_arma_cedida_id = 0;
            LoadMission.temporal_level_power_arma_cedida = 0;
            LoadMission.temporal_level_capacity_arma_cedida = 0;
            LoadMission.temporal_level_stability_arma_cedida = 0;
            LoadMission.temporal_level_zoom_arma_cedida = 0;
            // Set while persons are parsed and never cleared, so once the extreme mode applies, it
            // holds for every later person and for the power bonus after the loop.
            bool extremeMode = false;
            try
            {
                int lineIndex = 0;
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    // Every line is split on ';'. Values are read at set indices, mostly odd ones,
                    // and the other fields are skipped.
                    string[] fields = line.Split(new char[]
					{
						';'
					});
                    switch (lineIndex)
                    {
                        case 0:
                            // The first line overwrites mission_map, which was set from region
                            // above, and mission_id comes from the same field.
                            LoadMission.mission_map = int.Parse(fields[1]);
                            LoadMission.mission_id = int.Parse(fields[1]);
                            LoadMission.mission_type = int.Parse(fields[3]);
                            LoadMission.mission_daytext = fields[4];
                            LoadMission.mission_description = fields[5];
                            LoadMission.mission_reward = int.Parse(fields[7]);
                            // Map 5 checks MODE_EXTREMEv2 and every other map checks MODE_EXTREME;
                            // in either case only type 1 missions outside the local test and
                            // editor modes get the halved reward.
                            if (LoadMission.mission_map != 5)
                            {
                                if (DeadHunter.MODE_EXTREME && LoadMission.mission_type == 1 && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                                {
                                    // Rounds up: a reward of 25 becomes 13.
                                    LoadMission.mission_reward = Mathf.CeilToInt(LoadMission.mission_reward * 0.5f);
                                }
                            }
                            else if (DeadHunter.MODE_EXTREMEv2 && LoadMission.mission_type == 1 && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                            {
                                LoadMission.mission_reward = Mathf.CeilToInt(LoadMission.mission_reward * 0.5f);
                            }
                            LoadMission.mission_recomended_power = float.Parse(fields[9]);
                            LoadMission.mission_recomended_stability = float.Parse(fields[11]);
                            LoadMission.mission_recomended_zoom = float.Parse(fields[13]);
                            LoadMission.mission_recomended_capacity = int.Parse(fields[15]);
                            LoadMission.mission_recomended_infrared = float.Parse(fields[17]);
                            // The file's rank value is scaled by the global rank multiplier.
                            LoadMission.aumento_rank = float.Parse(fields[19]) * DeadHunter.multiplicador_rank;
                            LoadMission.mission_recomended_obligatorio = int.Parse(fields[21]);
                            break;
                        case 1:
                            LoadMission.mission_zombies_objetive = int.Parse(fields[1]);
                            LoadMission.human_died_permitted = int.Parse(fields[3]);
                            LoadMission.unblock_next_type = int.Parse(fields[5]);
                            LoadMission.unblock_next_map = int.Parse(fields[7]);
                            LoadMission.scenename = fields[9];
                            LoadMission.weather = fields[11];
                            // The optional fields are read only when the line is long enough.
                            if (fields.Length > 13)
                            {
                                // Helicopter data is optional. helicopterTime uses TryParse, so a
                                // bad value there gives 0 instead of throwing.
                                LoadMission.helicopter = int.Parse(fields[13]);
                                Debug.Log("loadmision helicopter");
                                if (fields.Length > 15)
                                {
                                    int.TryParse(fields[15], out LoadMission.helicopterTime);
                                }
                            }
                            if (fields.Length > 17)
                            {
                                // CarPathId is read only from lines with more than 17 fields and
                                // keeps its reset value of 0 otherwise.
                                LoadMission.CarPathId = int.Parse(fields[17]);
                                if (LoadMission.CarPathId != 0)
                                {
                                    Debug.Log("loadmision car in the scene");
                                }
                            }
                            break;
                        case 2:
                            LoadMission.initialposXoffset = float.Parse(fields[1]);
                            LoadMission.initialrotation = new Vector3(float.Parse(fields[3]), float.Parse(fields[4]), float.Parse(fields[5]));
                            LoadMission.SpawnPlayerID = int.Parse(fields[7]);
                            // A third line with more than 9 fields sets a mission-specific weapon,
                            // which replaces the reset false and zero values.
                            if (fields.Length > 9)
                            {
                                LoadMission.armamento_especifico = true;
                                LoadMission.temporal_arma_cedida_id = int.Parse(fields[9]);
                                LoadMission.temporal_level_power_arma_cedida = int.Parse(fields[11]);
                                LoadMission.temporal_level_capacity_arma_cedida = int.Parse(fields[13]);
                                LoadMission.temporal_level_stability_arma_cedida = int.Parse(fields[15]);
                                LoadMission.temporal_level_zoom_arma_cedida = int.Parse(fields[17]);
                            }
                            break;
                        default:
                            LoadMission.person_initial_position.Add(int.Parse(fields[1]));
                            LoadMission.person_objetive_position.Add(int.Parse(fields[3]));
                            LoadMission.waypoint_intermedio_1.Add(int.Parse(fields[5]));
                            LoadMission.waypoint_intermedio_2.Add(int.Parse(fields[6]));
                            LoadMission.waypoint_intermedio_3.Add(int.Parse(fields[7]));
                            LoadMission.person_initial_rotation.Add(float.Parse(fields[9]));
                            LoadMission.person_type_human.Add(int.Parse(fields[11]));
                            LoadMission.is_objetive.Add(int.Parse(fields[13]));
                            LoadMission.person_initial_animation_id.Add(int.Parse(fields[15]));
                            // A body id above 20 is taken as the superzombie id; if several
                            // persons have one, the last wins.
                            int body = int.Parse(fields[17]);
                            LoadMission.person_cuerpo.Add(body);
                            if (body > 20)
                            {
                                LoadMission.mission_id_superzombie = body;
                                Debug.Log("superzombie:" + LoadMission.mission_id_superzombie);
                            }
                            LoadMission.initial_speed.Add(float.Parse(fields[19]));
                            LoadMission.start_to_up.Add(float.Parse(fields[21]));
                            LoadMission.start_to_walk.Add(float.Parse(fields[23]));
                            LoadMission.waittimes0.Add(float.Parse(fields[25]));
                            LoadMission.waittimes1.Add(float.Parse(fields[26]));
                            LoadMission.waittimes2.Add(float.Parse(fields[27]));
                            break;
                    }
                    if (LoadMission.person_type_human.Count > 0)
                    {
                        int lastIndex = LoadMission.person_type_human.Count - 1;
                        if (LoadMission.mission_map != 5)
                        {
                            if (DeadHunter.MODE_EXTREME)
                            {
                                extremeMode = true;
                            }
                        }
                        else if (DeadHunter.MODE_EXTREMEv2)
                        {
                            extremeMode = true;
                        }
                        if (extremeMode && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR && LoadMission.initial_speed[lastIndex] > 0f)
                        {
                            // Extreme speed-up for moving persons: 1.0 becomes 1.25, and 0.3
                            // becomes 0.55, which is raised to the 0.7 floor.
                            LoadMission.initial_speed[lastIndex] = Mathf.Max(0.7f, LoadMission.initial_speed[lastIndex] + 0.25f);
                        }
                        // In extreme mode, persons whose human type is non-zero and whose body id
                        // is 9 or below get a mapped body id; ids above 9 are left as they are.
                        if (extremeMode && LoadMission.person_type_human[lastIndex] != 0 && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR && LoadMission.person_cuerpo[lastIndex] <= 9)
                        {
                            switch (LoadMission.person_cuerpo[lastIndex])
                            {
                                case 0:
                                    LoadMission.person_cuerpo[lastIndex] = 21;
                                    break;
                                case 1:
                                    LoadMission.person_cuerpo[lastIndex] = 22;
                                    break;
                                case 2:
                                    LoadMission.person_cuerpo[lastIndex] = 35;
                                    break;
                                case 3:
                                    LoadMission.person_cuerpo[lastIndex] = 34;
                                    break;
                                default:
                                    if (LoadMission.weather != "sunny")
                                    {
                                        LoadMission.person_cuerpo[lastIndex] = 36;
                                    }
                                    else
                                    {
                                        LoadMission.person_cuerpo[lastIndex] = 30;
                                    }
                                    break;
                                case 5:
                                    LoadMission.person_cuerpo[lastIndex] = 26;
                                    break;
                                case 6:
                                    LoadMission.person_cuerpo[lastIndex] = 29;
                                    break;
                                case 7:
                                    LoadMission.person_cuerpo[lastIndex] = 28;
                                    break;
                                case 8:
                                    LoadMission.person_cuerpo[lastIndex] = 32;
                                    break;
                                case 9:
                                    LoadMission.person_cuerpo[lastIndex] = 30;
                                    break;
                            }
                        }
                    }
                    lineIndex++;
                }
                // Extreme missions get 100 added to their recommended power after all lines are
                // read.
                if (extremeMode && !DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                {
                    LoadMission.mission_recomended_power = 100f + LoadMission.mission_recomended_power;
                }
                // Type 3 missions scale their recommended power with the day text and the saved
                // lap count for the map.
                if (LoadMission.mission_type == 3)
                {
                    int laps = PlayerPrefs.GetInt("vueltas" + LoadMission.mission_map, 0);
                    int day = 1;
                    // If the day text is not a number, TryParse sets day to 0, not 1.
                    int.TryParse(LoadMission.mission_daytext, out day);
                    // Example: power 50, day "7" and 2 laps give 50 + 3.5 + 60 = 113.5.
                    LoadMission.mission_recomended_power = LoadMission.mission_recomended_power + 0.5f * day + laps * 30;
                }
            }
            finally
            {
                // The reader is disposed even when a parse error ends the loop; the error then
                // reaches the outer catch.
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
            }
            streamReader.Close();
        }
        catch (Exception)
        {
            // Only a log line marks the failure; the LoadMission fields keep whatever was set
            // before the exception.
            Debug.Log("error al cargar la mission");
        }
    }

    #region Avatar

    public GameObject avatarUI;

    /// <summary>
    /// Starts AvatarTimer along with showing the panel; afterShowAvatar ends it.
    /// </summary>
    public void showAvatarUI()
    {
        AvatarTimer.Start();
        avatarUI.SetActive(true);
    }

    public void hideAvatarUI()
    {
        avatarUI.SetActive(false);
    }

    /// <summary>
    /// Ends the avatar stage: stores the unlock flag, ends AvatarTimer, hides the panel and loads
    /// the intro0 scene.
    /// </summary>
    public void afterShowAvatar()
    {
        PlayerPrefs.SetInt("openallmodes", 1);
        AvatarTimer.End();
        hideAvatarUI();
        Application.LoadLevel("intro0");
    }

    #endregion //Avatar
}
