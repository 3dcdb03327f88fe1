/*
 * Drives the main menu screen. On start it sets up analytics and a bottom banner ad, finds its
 * panels, restores the saved music and sound settings, and may open a rating prompt. Button
 * handlers open and close panels, toggle audio, spend coins on hearts and leave for the start
 * scene. Most handlers read or write the shared Commondata.menulayer_iscanplay flag: opening a
 * dialog clears it, closing one sets it, and the Escape key and the settings button act only while
 * it is true. The banner is destroyed on pause and before each scene change, and it is rebuilt on
 * resume.
 */
using UnityEngine;

/// <summary>   
/// 主菜单界面
/// </summary>

public class MainMenu : MonoBehaviour
{
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";                         //插屏广告唯一标识                                                                                                                     
    private string button_name;                                                                       //按钮名字

    private GameObject planbg;                                                                        //背景面板
    private GameObject planset;                                                                       //设置面板
    private GameObject planplay;
    private GameObject RatePanel;
    private GameObject FaceBookPanel;
    private GameObject GoogleFriendPanel;
    private GameObject buttonSet;                                                                     //设置按钮
    private Transform root;                                                                           //获取buttonSet的父亲
    private GameObject TaskPanel;
    /// <summary>
    /// Index 0 is shown while music is on (G.open) and index 1 while it is off (G.close), so the
    /// array needs at least two entries.
    /// </summary>
    public Sprite[] music_image;                                                                      //背景音乐图片
    /// <summary>
    /// Same layout as music_image: index 0 for sound on, index 1 for sound off.
    /// </summary>
    public Sprite[] sound_image;                                                                      //音效图片
    public static int leveltag;                                                                       //首次进入游戏关卡标志
    public GameObject GoogleBtn;
    public GameObject GameCenterBtn;
    public GameObject plan_purchases;                                                                 //商城界面
    public AudioClip uibgclip;                                                                        //主界面背景音乐
    public AudioClip btn_click;                                                                       //按钮点击音效
    public AudioClip dlog_show;                                                                       //对话窗口音效

    /// <summary>
    /// 谷歌广告设置
    /// </summary>
    private GoogleMobileAdBanner banner1;

    /// <summary>
    /// Set while the application is paused: the banner is destroyed on a pause and recreated when
    /// the application resumes.
    /// </summary>
    private iAdBanner iadBanner1;
    private bool isPause;
    void Start()
    {
        //开启谷歌分析服务
        GoogleAnalytics.StartTracking();

        //初始化谷歌广告服务
        GoogleMobileAd.Init();
        GoogleMobileAd.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID, string.Empty, string.Empty);

        // Only this one field tracks the banner, and OnApplicationPause and DestroyAdsView replace
        // it or drop it.
        banner1 = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        this.planbg = this.gameObject.transform.Find("PanelBG").gameObject;
        this.planplay = this.gameObject.transform.Find("PanelPlay").gameObject;

        // GameObject.Find only searches active objects, so Buttonset must be active when the scene
        // starts. Its parent is the root for the panels below, and transform.Find also reaches
        // inactive children, so those panels may start hidden.
        this.buttonSet = GameObject.Find("Buttonset").gameObject;
        this.root = buttonSet.transform.parent;
        this.planset = root.transform.Find("PanelSet").gameObject;
        this.TaskPanel = root.transform.Find("TaskPanel").gameObject;
        this.RatePanel = root.transform.Find("RatePanel").gameObject;
        this.FaceBookPanel = root.transform.Find("FaceBookPanel").gameObject;
        this.GoogleFriendPanel = root.transform.Find("GoogleFriend").gameObject;

        // A missing key falls back to G.open, so audio is on at first launch. ToggleMusic and
        // ToggleSound write these keys back.
        Commondata.game_music = PlayerPrefs.GetInt("Paopao_music", G.open);
        Commondata.game_sound = PlayerPrefs.GetInt("Paopao_Sound", G.open);

        Singleton<AudioManager>.Instance.PlayMusic(this.uibgclip, 1);

        // Must run after planset is found above, because both methods look up their buttons under
        // it.
        this.updataMusic();
        this.updataSound();

        // When the flag is false, this Start only sets it, so the rating check is skipped on this
        // visit. It runs on later loads of the menu while the flag stays true.
        if (Commondata.rate_is_first_loading)
        {

            // The prompt appears only on levels that are multiples of 5 and at least 5, and never
            // after Rate_me has stored rate = 1. For example, level 10 shows it, level 7 does not,
            // and level 0 is excluded by the second test.
            if (Singleton<GameDataManager>.Instance.getLevelNumber() % 5 == 0 && Singleton<GameDataManager>.Instance.getLevelNumber() >= 5 && PlayerPrefs.GetInt("rate", 0) == 0)
            {

                this.RatePanel.SetActive(true);
                Singleton<AudioManager>.Instance.PlaySound(dlog_show);
                // Locks Escape and the settings button until the rating panel is closed through
                // Close_rete_panel or Close_panel.
                Commondata.menulayer_iscanplay = false;
                Commondata.rate_is_loading = true;

            }
            else
            {
                Commondata.rate_is_loading = false;
            }
        }
        else
        {
            Commondata.rate_is_first_loading = true;
        }
    }
    void Awake()
    {
        this.GameCenterBtn.SetActive(false);
    }
    /// <summary>
    /// 应用程序失去焦点和得到焦点时调用
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity also calls this with false as the object starts, when there is nothing to resume.
        if (this.isPause && !pauseStatus)
        {
            // Resuming after a recorded pause builds a fresh banner, because the old one was
            // destroyed when the pause began.
            isPause = false;
            this.banner1 = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        }
        else if (pauseStatus)
        {
            // Recording the pause tells the next resume that a banner must be rebuilt.
            isPause = true;
            this.DestroyAdsView();

        }
    }
    /// <summary>
    /// Checked every frame. The menulayer_iscanplay test keeps Escape from leaving the scene while
    /// a dialog is open.
    /// </summary>
    void Update()
    {
        //安卓返回键返回开始场景
        if (Input.GetKey(KeyCode.Escape) && Commondata.menulayer_iscanplay)
        {
            this.DestroyAdsView();
            Application.LoadLevel("MainStartScene");
            Commondata.menulayer_iscanplay = true;
        }
    }
    /// <summary>
    /// 设置按钮
    /// </summary>
    public void ButtonSet()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        // Ignored while another dialog holds the menu, so the settings panel cannot stack over it.
        // The click sound still plays.
        if (Commondata.menulayer_iscanplay)
        {
            this.planbg.SetActive(true);
            this.planset.SetActive(true);
            Commondata.menulayer_iscanplay = false;

        }
    }
    /// <summary>
    /// 设置面板返回键
    /// </summary>
    public void ButtonBack()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        Commondata.menulayer_iscanplay = true;
        this.planset.SetActive(false);
        this.planbg.SetActive(false);

    }
    /// <summary>
    /// 关闭按钮，返回上一个界面
    /// </summary>
    public void ButtonKeyBack()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        // Shows only the background and locks the menu. ButtonExitNo undoes both, and
        // ButtonExitYes quits.
        this.planbg.SetActive(true);

        Commondata.menulayer_iscanplay = false;
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ButtonExitYes()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);

        Commondata.menulayer_iscanplay = true;
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();


    }

    /// <summary>
    /// 不退出游戏
    /// </summary>
    public void ButtonExitNo()
    {

        Singleton<AudioManager>.Instance.PlaySound(btn_click);

        Commondata.menulayer_iscanplay = true;
        this.planbg.SetActive(false);

    }
    /// <summary>
    /// 更改背景音乐
    /// </summary>
    public void updataMusic()
    {
        GameObject music = this.planset.transform.Find("Buttonmusic").gameObject;
        UISprite musicsprite = music.GetComponent<UISprite>();

        UIButton musicbutton = music.GetComponent<UIButton>();

        // Values other than G.open and G.close leave the button as it is. The same sprite name
        // goes to the sprite and to the normal, hover and pressed states, so the button keeps one
        // look on hover and press.
        if (Commondata.game_music == G.open)
        {

            musicsprite.spriteName = this.music_image[0].name;
            musicbutton.normalSprite = this.music_image[0].name;
            musicbutton.hoverSprite = this.music_image[0].name;
            musicbutton.pressedSprite = this.music_image[0].name;
        }
        else if (Commondata.game_music == G.close)
        {
            musicsprite.spriteName = this.music_image[1].name;
            musicbutton.normalSprite = this.music_image[1].name;
            musicbutton.hoverSprite = this.music_image[1].name;
            musicbutton.pressedSprite = this.music_image[1].name;
        }
    }
    /// <summary>
    /// 更改音效
    /// </summary>
    public void updataSound()
    {
        GameObject sound = this.planset.transform.Find("Buttonsound").gameObject;
        UISprite soundsprite = sound.GetComponent<UISprite>();
        UIButton soundbutton = sound.GetComponent<UIButton>();

        // Mirrors updataMusic, but uses sound_image and the Buttonsound child.
        if (Commondata.game_sound == G.open)
        {

            soundsprite.spriteName = this.sound_image[0].name;
            soundbutton.normalSprite = this.sound_image[0].name;
            soundbutton.hoverSprite = this.sound_image[0].name;
            soundbutton.pressedSprite = this.sound_image[0].name;
        }

        else if (Commondata.game_sound == G.close)
        {

            soundsprite.spriteName = this.sound_image[1].name;
            soundbutton.normalSprite = this.sound_image[1].name;
            soundbutton.hoverSprite = this.sound_image[1].name;
            soundbutton.pressedSprite = this.sound_image[1].name;
        }
    }
    /// <summary>
    /// 切换背景音乐
    /// </summary>
    public void ToggleMusic()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        // Turning music off stops playback at once, and turning it on restarts the menu clip. The
        // new value is then shown and saved under the same key Start reads.
        if (Commondata.game_music == G.open)
        {
            Commondata.game_music = G.close;
            Singleton<AudioManager>.Instance.stopMusic();
        }
        else if (Commondata.game_music == G.close)
        {
            Commondata.game_music = G.open;
            Singleton<AudioManager>.Instance.PlayMusic(this.uibgclip, 1);
        }
        this.updataMusic();
        PlayerPrefs.SetInt("Paopao_music", Commondata.game_music);
    }
    /// <summary>
    /// 切换音效
    /// </summary>
    public void ToggleSound()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);

        // Only the shared flag and its icon change here; no playback is started or stopped.
        if (Commondata.game_sound == G.open)
        {
            Commondata.game_sound = G.close;
        }
        else if (Commondata.game_sound == G.close)
        {
            Commondata.game_sound = G.open;

        }
        this.updataSound();
        PlayerPrefs.SetInt("Paopao_Sound", Commondata.game_sound);
    }
    /// <summary>
    /// Hides whichever panel is passed in and unlocks the menu, so it also ends the lock set when
    /// Start opened the rating panel.
    /// </summary>
    public void Close_panel(GameObject panel)
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        Commondata.menulayer_iscanplay = true;
        panel.SetActive(false);
    }
    public void Close_rete_panel(GameObject panel)
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        Commondata.menulayer_iscanplay = true;

        // The play panel opens only when the rating prompt is the one being closed and both isNext
        // and rate_can_loading are true. Clearing rate_can_loading stops this from happening again
        // until that flag is true once more.
        if (Commondata.rate_is_loading && Commondata.isNext && Commondata.rate_can_loading)
        {
            Commondata.rate_can_loading = false;
            this.planplay.SetActive(true);
        }
        // Cleared in every case, so a later close does not treat another panel as the rating
        // prompt.
        Commondata.rate_is_loading = false;

        panel.SetActive(false);
    }
    /// <summary>
    /// 购买心
    /// </summary>
    /// <param name="panel"></param>
    public void buyHeart(GameObject panel)
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
        Commondata.menulayer_iscanplay = true;
        // Coins are checked before any are spent. If G.price_heart were 100, a balance of 120
        // would gain 5 hearts and keep 20 coins, while a balance of 80 would change nothing. The
        // panel closes either way.
        int curcoinnum = Singleton<GameDataManager>.Instance.getCoinCountNumber();

        if (curcoinnum >= G.price_heart)
        {
            Singleton<GameDataManager>.Instance.AddHeartNumber(5);
            Singleton<GameDataManager>.Instance.AddCoinNumber(-G.price_heart);

        }
        else
        {

        }
        panel.SetActive(false);
    }
    /// <summary>
    /// 应用点赞
    /// </summary>
    public void Rate_me()
    {
        // Storing rate = 1 stops Start from offering the rating panel again. Clearing
        // rate_is_loading means a later Close_rete_panel will not open the play panel.
        Application.OpenURL(Commondata.androidAppUrl);
        if (Commondata.rate_is_loading)
        {
            Commondata.rate_is_loading = false;
        }

        PlayerPrefs.SetInt("rate", 1);
    }
    /// <summary>
	/// 销毁广告视图
	/// </summary>
	public void DestroyAdsView()
    {
        //销毁banner 对象
        if (banner1 != null)
        {
            // Setting the field to null makes repeated calls harmless, since pause, Escape and
            // BackToGameStartScene all call this method.
            GoogleMobileAd.DestroyBanner(banner1.id);
            banner1 = null;
        }
    }
    /// <summary>
    /// Facebook好友邀请
    /// </summary>
    public void FbInviteFriends()
    {
        Singleton<AudioManager>.Instance.PlaySound(btn_click);

        // Tried in order: a logged-in Facebook session opens the friend selector; otherwise a
        // connected Google Play session opens the Google friends panel; with neither, the Facebook
        // panel is shown.
        if (FB.IsLoggedIn)
        {
            FacebookMainWrapper.instance.openFriendsSelector("Invite Friends", "Message", string.Empty, string.Empty, string.Empty, string.Empty, 0);
        }
        else if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            openGoogleFriendPanel();
        }

        else
        {
            openFaceBookPanel();
        }

    }
    /// <summary>
    /// These show and hide helpers, like the task panel ones below, only toggle visibility. Unlike
    /// Close_panel, they leave menulayer_iscanplay untouched.
    /// </summary>
    public void openGoogleFriendPanel()
    {
        this.GoogleFriendPanel.SetActive(true);
    }
    public void closeGoogleFriendPanel()
    {
        this.GoogleFriendPanel.SetActive(false);
    }
    public void closeFaceBookPanel()
    {
        this.FaceBookPanel.SetActive(false);
    }
    public void openFaceBookPanel()
    {
        this.FaceBookPanel.SetActive(true);
    }

    public void BackToGameStartScene()
    {
        // Commondata outlives the scene, so the flag is reset here rather than left as it was.
        Commondata.menulayer_iscanplay = true;
        this.DestroyAdsView();
        Application.LoadLevel("MainStartScene");
    }

    public void showTaskPanel()
    {
        this.TaskPanel.SetActive(true);
    }
    public void hideTaskPanel()
    {
        this.TaskPanel.SetActive(false);
    }
}
