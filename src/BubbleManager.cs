/*
 * Drives the bubble-shooter scene for one level. Start sets up the interstitial and banner ads,
 * takes the BubbleGrid on the same object and sizes the _visited grid to G.rows by G.cols. It then
 * places the cannon at the shooter position, finds the UI panels, gathers the effect prefabs,
 * loads the level and starts two coroutines. InitPanel has to run before initData and
 * initLineArray, because lineMesh, levelScore and the panels are looked up there. The aiming guide
 * is a pool of dots parented to lineMesh: lineOfBull and complete keep them sliding up lineMesh's
 * local y axis, and ResetLineArrayPoint turns lineMesh toward the finger and launches a short
 * mirrored trail wherever a dot passes a wall. The dot lists share one index, the scratch vector
 * SetPoint is reused by every step that sets a position or scale, and the ad callbacks mainly
 * track IsInterstisialsAdReady.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class BubbleManager : MonoBehaviour
{
	private const int AddLine = 5;

	private const int moveEditType = 80;

	private const int EditType = 60;

	/// <summary>
	/// AdMob Unit IDs
	/// </summary>
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	/// <summary>
	/// startColor and endColor are the same white and differ only in alpha, from fully transparent
	/// to fully opaque.
	/// </summary>
	private Color startColor = new Color (1f, 1f, 1f, 0f);

	private Color endColor = new Color (1f, 1f, 1f, 1f);
	
	/// <summary>
	/// Vector3
	/// </summary>
	private Vector3 SetPoint;
	
	/// <summary>
	/// 全局位置组件
	/// </summary>
	public GameObject CharistmasTree;
	
	public GameObject game_bg;
	
	public Sprite[] game_bg_sprite;
	
	
	public GameObject monster_54;
	
	/// <summary>
	/// 气泡物体 21，26
	/// </summary>
	public GameObject ball_21_26;
	
	/// <summary>
	/// 气泡物体 39号
	/// </summary>
	public GameObject ball_39;

	/// <summary>
	/// 气泡物体 40号
	/// </summary>
	public GameObject ball_40;

	/// <summary>
	/// 气泡物体 51号
	/// </summary>
	public GameObject ball_51;

	/// <summary>
	/// 气泡物体 53号
	/// </summary>
	public GameObject ball_53;

	/// <summary>
	/// 气泡物体 54号
	/// </summary>
	public GameObject ball_54;

	/// <summary>
	/// 气泡物体 55号
	/// </summary>
	public GameObject ball_55;

	/// <summary>
	/// 气泡物体 56号
	/// </summary>
	public GameObject ball_56;

	/// <summary>
	/// 气泡物体 69号
	/// </summary>
	public GameObject ball_69;

	/// <summary>
	/// 气泡物体 71号
	/// </summary>
	public GameObject ball_71;

	/// <summary>
	/// 爆炸分数数字预设体
	/// </summary>
	public UILabel popNumPrefab;

	/// <summary>
	/// 气泡父物体
	/// </summary>
	public GameObject ball_parent;

	/// <summary>
	/// 爆炸模型预设动画(单粒子)
	/// </summary>
	public GameObject thePrefab;


	/// <summary>
	/// 检测球是否碰撞到墙
	/// </summary>
	Bubble collider_ball;
	
	/// <summary>
	/// 检测停止状态的球球的index
	/// </summary>
	Index park_index;
	
	/// <summary>
	/// Meshes:场景中其他的物体   _Meshes：子物体移动方向组件
	/// </summary>
	private GameObject Meshes;
	
	private GameObject _Meshes;
	
	/// <summary>
	/// 是否开启碰撞器
	/// </summary>
	private bool AddCollider;
	
	/// <summary>
	/// 创建球球组
	/// </summary>
	public GameObject CreateParent;
	
	public GameObject HingeSet;
	
	/// <summary>
	/// 钩子的数量
	/// </summary>
	private int hingeNumber;
	
	/// <summary>
	/// 默认保存小狗动画
	/// </summary>
	public GameObject SavaAnimation;
	
	/// <summary>
	/// savethreeball预制体
	/// </summary>
	public GameObject SaveThreePrefab;
	
	/// <summary>
	/// savesevenball的预制体
	/// </summary>
	public GameObject SaveSevenPrefab;
	
	
	/// <summary>
	/// 保存小狗骨头动画
	/// </summary>
	public GameObject SavaAnimation_dogbone;
	public GameObject SavaAnimation_dogbone2;
	/// <summary>
	/// 移动的云朵
	/// </summary>
	public GameObject MoveCloudPrefab;
	
	/// <summary>
	/// 小狗救出的时候，运行到的位置
	/// </summary>
	public Transform SavaAnimationEndPos;
	
	/// <summary>
	/// 从右向左运动的箭头
	/// </summary>
	public GameObject RightToLeftPrefab;
	
	/// <summary>
	/// 从左向右运动的箭头
	/// </summary>
	public GameObject LeftToRightPrefab;
	public GameObject RightToLeftPrefab2;
	public GameObject LeftToRightPrefab2;
	/// <summary>
	/// 奖励球
	/// </summary>
	Bubble reward_ball;
	
	/// <summary>
	/// timetoNexttime
	/// </summary>
	float timewinUpdate;
	
	/// <summary>
	/// The position of collider.
	/// </summary>
	public Vector3 PositionOfCollider;
	
	public Vector3 BouncePosition;
	
	/// <summary>
	/// 顶部的气泡是否反弹
	/// </summary>
	bool haveBounce;
	
	/// <summary>
	/// 池子里的蓝色气泡要铺这么多层()
	/// </summary>
	public int timeBeforeNewRoot = 3;
	/// <summary>
	/// 碰撞检测的参数
	/// </summary>
	public float collisionEpsilon = 0.82f;
	
	/// <summary>
	/// The should park.
	/// </summary>
	bool shouldPark;
	
	bool Bounce;
	
	/// <summary>
	/// Reset to false by initData at the start of each level.
	/// </summary>
	public bool costCoin;

	private GameObject saveAni;

	private Vector3[] path_saveLine;

	private MonsterAnimMashineController DropMonster;

	private BigMonsterAnimMashineController RotateMonster;
	
	/// <summary>
	/// 发射的角度
	/// </summary>
	float _shootingAngle = 90.0f;

	public GameObject cannon;
	
	/// <summary>
	/// 发射的点的位置
	/// </summary>
	public GameObject shoot_point;
	
	/// <summary>
	/// 压缩bubble
	/// </summary>
	public GameObject compressor;
	
	public GameObject fraction;
	/// <summary>
	///  气泡网格化
	/// </summary>
	public BubbleGrid _grid;
	
	/// <summary>
	/// The shooter.
	/// </summary>
	public Bubble _shooter;
	
	/// <summary>
	/// 发射的下一个
	/// </summary>
	Bubble _next;
	
	/// <summary>
	/// 砖头
	/// </summary>
	public GameObject ball;
	
	
	/// <summary>
	/// 检测SHOOT()是否被执行
	/// </summary>
	public bool _fired;
	private bool _firedJudge;

	private bool ball_is_move;
	
	/// <summary>
	/// 存储的气泡物体
	/// </summary>
	public List<GameObject> squares = new List<GameObject> ();
	
	/// <summary>
	/// 气泡的矩形边界范围
	/// </summary>
	public LBRect _boundRect;

	/// <summary>
	/// 气泡消失之后的旋涡效果
	/// </summary>
	public GameObject tuoweiEffect;
	
	/// <summary>
	/// 声音文件加载位置
	/// </summary>
	public AudioClip gamebgclip1;
	public AudioClip gamebgclip2;
	public AudioClip gamebgclip3;
	public AudioClip gamebgclip4;
	public AudioClip gamebgclip5;
	public AudioClip win_end_bg;

	public AudioClip win;
	public AudioClip faild;
	public AudioClip btn_click;
	public AudioClip stickClip;
	public AudioClip destroyGroupClip;
	public AudioClip reboundClip;
	public AudioClip shoot01;
	public AudioClip shoot02;
	public AudioClip shoot03;
	public AudioClip exchange;
	public AudioClip reciprocal_tenball;
	public AudioClip cleanball;
	public AudioClip clourball;
	public AudioClip boom0;
	public AudioClip boom1;
	public AudioClip boom2;
	public AudioClip boom3;
	public AudioClip cool;
	public AudioClip good;
	public AudioClip greate;
	public AudioClip timeover;
	public AudioClip daojishi;
	public AudioClip savedog;
	public AudioClip dropMonster;
	
	public AudioClip winflower;
	public AudioClip winhecai;
	public AudioClip winstarone;
	public AudioClip winstartwo;
	public AudioClip winstarthree;
	
	public AudioClip boom_blast;
	public AudioClip boom_bubbleball;
	public AudioClip boom_clean;
	public AudioClip boom_color;
	public AudioClip boom_covering;
	public AudioClip boom_transverse;
	public AudioClip boom_turncolor;
	public AudioClip boom_vortext;
	public AudioClip boom_ice;
	public AudioClip boom_snow;
	public AudioClip boom_zengjia;
	public AudioClip boom_jianshao;
	
	public AudioClip getballeffect;
	public AudioClip mainscenegetstar;

	public AudioClip fiveShoot;
	public AudioClip moveToPoint;
	public AudioClip bubble_hit3;
	public AudioClip reward_sound;
	/// <summary>
	///纹理图片
	/// </summary>
	public Sprite _bubble_1;
	public Sprite _bubble_2;
	public Sprite _bubble_3;
	public Sprite _bubble_4;
	public Sprite _bubble_5;
	public Sprite _bubble_6;
	public Sprite _bubble_7;
	public Sprite _bubble_8;
	public Sprite _bubble_11;
	public Sprite _bubble_12;
	public Sprite _bubble_13;
	public Sprite _bubble_14;
	public Sprite _bubble_15;
	public Sprite _bubble_21;
	public Sprite _bubble_22;
	public Sprite _bubble_23;
	public Sprite _bubble_24;
	public Sprite _bubble_25;
	public Sprite _bubble_26;
	public Sprite _bubble_27;
	public Sprite _bubble_28;
	public Sprite _bubble_31;
	public Sprite _bubble_32;
	public Sprite _bubble_33;
	public Sprite _bubble_34;
	public Sprite _bubble_35;
	public Sprite _bubble_36;
	public Sprite _bubble_37;
	public Sprite _bubble_38;
	public Sprite _bubble_38_0;
	public Sprite _bubble_41;
	public Sprite _bubble_42;
	public Sprite _bubble_43;
	public Sprite _bubble_44;
	public Sprite _bubble_45;
	public Sprite _bubble_51;
	public Sprite _bubble_52;
	public Sprite _bubble_57;
	public Sprite _bubble_58;
	public Sprite _bubble_70;
	public Sprite _bubble_72;
	
	
	public bool isGuide;
	public bool isFingerTouch;
	public bool isCanTouch;
	private bool isLineTouch;
	private bool isCancelTouch;


	/// <summary>
	/// 36号气泡的粒子特效
	/// </summary>
	public GameObject effect1;
	/// <summary>
	/// 5发射气泡的粒子特效
	/// </summary>
	public GameObject effect2;
	public GameObject effect3;
	
	public GameObject effect4;
	
	public GameObject effect5;
	
	public GameObject effect6;
	
	public GameObject effect7;
	
	public GameObject effect8;
	
	public GameObject effect9;
	
	public GameObject effect10;
	
	public GameObject effect11;
	
	public GameObject effect12;
	
	public GameObject effect13;
	
	public GameObject effect14;
	
	public GameObject effect15;
	
	public GameObject effect16;
	
	public GameObject effect17;
	
	public GameObject effect18;
	
	public GameObject effect19;
	
	public GameObject effect20;
	
	public GameObject effect21;
	
	public GameObject effect22;
	
	public GameObject effect23;
	
	public GameObject effect24;
	
	public GameObject effect25;
	
	public GameObject effect26;
	public GameObject effect27;
	public GameObject effect28;
	public GameObject effect29;
	public GameObject effect30;
	public GameObject effect31;
	public GameObject baiquan;

	public GameObject fiveshooteffect;
	
	public GameObject tuowei;
	
	public GameObject loseText1;
	
	public GameObject loseText2;
	public GameObject loseText3;
	public GameObject loseText4;
	public GameObject loseText5;
	
	public GameObject xuanwo;
	
	GameObject win_xuanwo;
	
	public GameObject effect_snow;
	
	public GameObject effect_huoshan;
	
	public GameObject effect_cloud;
	
	public GameObject winWhitePrefab;
	
	/// <summary>
	/// Filled by initEffect in order, so index k holds effect(k+1); for example, index 0 is effect1
	/// and index 30 is effect31.
	/// </summary>
	private GameObject[] ParticleExamples;

	private List<GameObject> onScreenParticles = new List<GameObject> ();
	
	// panel
	private GameObject canvas;
	private GameObject planbg;
	private GameObject planwin;
	private GameObject planlose;
	private GameObject planbuybubble;
	private GameObject planbuytime;
	private GameObject hugePopEffectpos;
	
	/// <summary>
	/// 核心小星星
	/// </summary>
	public GameObject StarImageLeft;
	public GameObject StarImageMiddle;
	public GameObject StarImageRight;
	
	//Target
	private GameObject GameTargetPanel;
	
	public Sprite[] bull_sprite;

	/// <summary>
	/// The five target slots are looked up under GameTargetPanel by InitPanel.
	/// </summary>
	private GameObject traget1;
	private GameObject traget2;
	private GameObject traget3;
	private GameObject traget4;
	private GameObject traget5;

	private GameObject plane_animation;
	private GameObject panelMain;
	public GameObject levelScore;

	public GameObject LabelRewardNum;
	public GameObject Labelscore;

	private GameObject levelTarget;
	public GameObject monsterC;
	public GameObject panelFinger;
	
	Sprite_Animation sprite_animation;
	
	//记录当前的游戏最多能存在的行
	int current_max_rows;

	Bubble.Type bubble_tag;

	bool is_first_loader;

	RaycastHit objhit;

	Ray _ray;
	
	/// <summary>
	/// 上升阶段什么时候算线内
	/// </summary>
	private float _dx;
	
	/// <summary>
	/// 上升阶段什么时候算线内
	/// </summary>
	private float _dy;
	
	/// <summary>
	/// 广度优先判定是否碰撞
	/// </summary>
	private bool[,] _visited;
	
	/// <summary>
	/// The star_can_1.
	/// </summary>
	bool star_can_1;
	
	/// <summary>
	/// The star_can_2.
	/// </summary>
	bool star_can_2;
	
	/// <summary>
	/// The star_can_3.
	/// </summary>
	bool star_can_3;
	
	/// <summary>
	/// 胜利还是失败
	/// </summary>
	public bool iswinorlose;
	
	/// <summary>
	/// 游戏结束
	/// </summary>
	bool gamecanstar;
	
	/// <summary>
	/// 游戏开始时间
	/// </summary>
	float Target_current_time;
	
	/// <summary>
	///  砖头开始位置
	/// </summary>
	private Vector3 Begin_point;
	
	/// <summary>
	/// Target_current_number.
	/// </summary>
	public int Target_current_number;
	
	/// <summary>
	/// Target_quantity.
	/// </summary>
	public int Target_quantity;
	
	/// <summary>
	/// 气泡是否发射
	/// </summary>
	public bool ball_is_fire;
	
	public ProgressChange p_change;
	
	/// <summary>
	/// 奖励气泡
	/// </summary>
	public numChanged n_change;
	
	/// <summary>
	/// 气泡堆中彩虹球的按钮
	/// </summary>
	public Propsscript p_clour;
	
	/// <summary>
	/// 气泡堆中清除气泡的按钮
	/// </summary>
	public Propsscript p_clean;
	
	
	/// <summary>
	/// The current x current y (这是小泡泡的坐标)
	/// </summary>
	float current_x;
	float current_y;

	/// <summary>
	/// The line qiu.
	/// </summary>
	public GameObject LineQiu;
	
	/// <summary>
	/// 控制方向方向的点,通过这个点发射还是通过下面两个点
	/// </summary>
	int current_line_point;
	
	/// <summary>
	/// The left_point.
	/// </summary>
	int left_point;
	
	/// <summary>
	/// The right_point.
	/// </summary>
	int right_point;
	
	/// <summary>
	/// The left_is_can record.
	/// </summary>
	bool left_is_canRecord;
	
	/// <summary>
	/// The right_is_can record.
	/// </summary>
	bool right_is_canRecord;
	
	/// <summary>
	/// 用不用給奖励气泡做动画
	/// </summary>
	bool reward_is_special_ball;
	
	/// <summary>
	/// The line mesh.
	/// </summary>
	GameObject lineMesh;
	
	/// <summary>
	/// 方向点的记录
	/// </summary>
	private List<GameObject> linearray = new List<GameObject> ();
	
	/// <summary>
	/// Holds one position per guide dot, captured when the dot is created. ResetLineArrayPoint
	/// reads entry current_line_point - 1 as the height above which dots are hidden.
	/// </summary>
	private List<Vector3> linearray_position = new List<Vector3> ();
	
	/// <summary>
	/// 从小变大的圈圈.
	/// </summary>
	private List<GameObject> linearray_middle = new List<GameObject> ();
	
	/// <summary>
	/// The linearray_middle_bool.
	/// </summary>
	private List<bool> linearray_middle_bool = new List<bool> ();

	/// <summary>
	/// 方向的点的个数
	/// </summary>
	private int linepoint_number = 20;
	
	/// <summary>
	/// The linearray_end.
	/// </summary>
	private List<GameObject> linearray_end = new List<GameObject> ();
	
	/// <summary>
	/// The linearray_end_bool.
	/// </summary>
	private List<bool> linearray_end_bool = new List<bool> ();
	
	/// <summary>
	/// The top_markers.
	/// </summary>
	private List<GameObject> top_markers = new List<GameObject> ();
	
	private int show_rows = 8;
	
	/// <summary>
	/// Twice the clamped shooting angle. ResetLineArrayPoint uses it to derive the mirrored
	/// direction of a bounce trail.
	/// </summary>
	private float angleOfLine;
	
	/// <summary>
	/// Selects which formula ResetLineArrayPoint uses for the bounce offsets. ClearLineArrayPoint
	/// resets it to false.
	/// </summary>
	private bool isRight;
	
	/// <summary>
	/// xPoint and yPoint form the 40-unit local offset of the first bounce step, and x1Point and
	/// y1Point double it for the second step.
	/// </summary>
	private float xPoint;
	
	private float yPoint;
	
	private float x1Point;
	
	private float y1Point;
	
	
	//新的横移出气泡动画：
	public List<Bubble> ball_54_list = new List<Bubble> ();

	private int last_row_count;

	GoogleMobileAdBanner banner1;
	
	iAdBanner iadBanner1;

	/// <summary>
	/// Reset to zero by initData for each level.
	/// </summary>
	private float lose_wait_time;

	/// <summary>
	/// The google save.
	/// </summary>
	GameObject GoogleSave;

	/// <summary>
	/// Found under the win panel by InitPanel and shown on Android only.
	/// </summary>
	private GameObject googlePlusBtn;

	/// <summary>
	/// 第五种广告没有完成的时候不允许发射
	/// </summary>
	public bool isFirstTouch = true;
	
	//保存的球是绿色的狗
	private Vector3[] path_savedog = new Vector3[2];

	//是否ads 准备好了
	[HideInInspector]
	public bool IsInterstisialsAdReady;

	/// <summary>
	/// // Use this for initialization 
	/// </summary>
	void Start ()
	{
		// Ads are set up first, so the interstitial request for even levels goes out before the
		// level is built.
		InitAds();
		_grid = GetComponent<BubbleGrid> ();
		
		// Holds one flag per grid cell, matching the grid dimensions in G.
		_visited = new bool[G.rows, G.cols];
		// The cannon is placed at the same point that BouncePosition is reset to in initData.
		cannon.transform.position = GetShooterPosition();
		playBgAndMusic ();
		
		// This must precede LoadNextLevel, because the guide and the score label used during level
		// setup are found here.
		InitPanel ();
		
		initEffect ();
		LoadNextLevel ();
		// Started by its string name, which is what allows Unity to stop it later by the same
		// name.
		StartCoroutine ("CheckForDeletedParticles");
		// UpdateMove is given a 0.025-second step.
		StartCoroutine (UpdateMove (0.025f));
	}
	private void InitAds() {
		banner1 = null;
		iadBanner1 = null;
		
		// Init is called before the unit ID is set and before any handler is attached.
		GoogleMobileAd.Init ();
		
		GoogleMobileAd.SetInterstisialsUnitID (MY_INTERSTISIALS_AD_UNIT_ID,string.Empty,string.Empty);
		// Two handlers are attached to the same loaded event: OnInterstitialLoaded does nothing,
		// and OnInterstisialsLoaded sets the ready flag.
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
		GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;	
		
		GoogleMobileAd.OnAdInAppRequest += OnInAppRequest;
		
		// An interstitial is started and loaded only on even level numbers; for example, level 4
		// requests one and level 5 does not. isAdsShowed is cleared only on those levels.
		if (Commondata.level_number % 2 == 0) {
			GoogleMobileAd.StartInterstitialAd ();
			GoogleMobileAd.LoadInterstitialAd ();
			Commondata.isAdsShowed = false;
		}
	}
	/// <summary>
	/// 关于关卡UI界面初始化
	/// </summary>
	private void InitPanel ()
	{
		// Every lookup here assumes the named object exists. If it does not, Find returns null and
		// the next .transform or .gameObject access throws.
		canvas = GameObject.Find ("UI Root");
		planbg = canvas.transform.Find ("PanelBG").gameObject;
		planwin = canvas.transform.Find ("Panelwin").gameObject;
		planlose = canvas.transform.Find ("Panellose").gameObject;
		planbuybubble = canvas.transform.Find ("Panel_buy_bubble").gameObject;
		planbuytime = canvas.transform.Find ("Panel_buy_time").gameObject;
		// Unlike the panels, this object is searched for across the whole scene rather than under
		// UI Root.
		hugePopEffectpos = GameObject.Find ("HugePopFire1");
		panelMain = canvas.transform.Find ("PanelMain").gameObject;
		levelScore = panelMain.transform.Find ("LevelScore").gameObject;
		
		levelTarget = panelMain.transform.Find ("LevelTarget").gameObject;

		GameTargetPanel = canvas.transform.Find ("GameTargetPanel").gameObject;
		
		traget1 = GameTargetPanel.transform.Find ("traget1").gameObject;
		
		traget2 = GameTargetPanel.transform.Find ("traget2").gameObject;
		
		traget3 = GameTargetPanel.transform.Find ("traget3").gameObject;
		
		traget4 = GameTargetPanel.transform.Find ("traget4").gameObject;
		
		traget5 = GameTargetPanel.transform.Find ("traget5").gameObject;

		plane_animation = GameObject.Find ("Plane_animation");
		
		sprite_animation = plane_animation.GetComponent<Sprite_Animation> ();
		
		// lineMesh is private and not serialized, so this lookup is its only source; initLineArray
		// and lineOfBull depend on it.
		lineMesh = GameObject.Find ("lineMesh");
		
		panelFinger = canvas.transform.Find ("PanelFinger").gameObject;

		googlePlusBtn = planwin.transform.Find ("GooglePlusShare").gameObject;
		// Only Android shows the Google+ share button on the win panel; every other platform hides
		// it.
		if (Application.platform == RuntimePlatform.Android) {
			googlePlusBtn.SetActive (true);
		} else {
			googlePlusBtn.SetActive (false);
		}
	}
	
	public void DestroyAdsView ()
	{
		// Acts only when a banner exists. Nulling the reference afterwards lets showAds create a
		// new banner later.
		if (banner1 != null) {
			GoogleMobileAd.DestroyBanner (banner1.id);
			banner1 = null;
		}
	}
	
	public void showAds ()
	{
		// Creates a smart-size banner anchored at the bottom center and keeps its reference for
		// DestroyAdsView.
		banner1 = GoogleMobileAd.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
	}
	
	private void OnInterstitialLoaded ()
	{
	}
	
	/// <summary>
	/// Raises the interstisials loaded event.
	/// </summary>
	private void OnInterstisialsLoaded ()
	{
		// Runs on each interstitial load through the subscription made in InitAds.
		IsInterstisialsAdReady = true;		
	}
	
	/// <summary>
	/// 弹窗广告已经开启的事件
	/// </summary>
	private void OnInterstisialsOpen ()
	{
		// Cleared as soon as the interstitial opens, so the same loaded ad is not reported as
		// ready again.
		IsInterstisialsAdReady = false;
	}

	/// <summary>
	/// Raises the in app request event.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	void OnInAppRequest (string productId)
	{
		// Every in-app request is reported as resolved successfully, whatever productId is passed.
		GoogleMobileAd.RecordInAppResolution (GADInAppResolution.RESOLUTION_SUCCESS);
	}
	
	private void HandleInterstitialDidFailWithErrorAction ()
	{
		IsInterstisialsAdReady = false;
	}
	
	/// <summary>
	/// 当ads加载好了的时候
	/// </summary>
	private void HandleInterstitialAdDidLoadAction ()
	{
		IsInterstisialsAdReady = true;
		// The handler unsubscribes itself, so it runs once for each time it is attached.
		iAdBannerController.InterstitialAdDidLoadAction -= HandleInterstitialAdDidLoadAction;
	}
	
	/// <summary>
	/// 全屏广告真正打开的时候
	/// </summary>
	private void HandleInterstitialAdDidFinishAction ()
	{
		IsInterstisialsAdReady = false;
		// This handler also unsubscribes itself after its first call.
		iAdBannerController.InterstitialAdDidFinishAction -= HandleInterstitialAdDidFinishAction;
	}
	
	public void setStarImage (int tag, bool active)
	{
		// Tag 1, 2 and 3 map to the left, middle and right star images; any other tag is ignored.
		switch (tag) {
		case 1:
			StarImageLeft.SetActive (active);
			break;
		case 2:
			StarImageMiddle.SetActive (active);
			break;
		case 3:
			StarImageRight.SetActive (active);
			break;
		}
	}
	
	/// <summary>
	/// 所有的气泡的动画初始化
	/// </summary>
	private void initEffect ()
	{
		// The order of the Add calls fixes each effect's index in ParticleExamples, so reordering
		// them changes which effect an index selects.
		List<GameObject> array = new List<GameObject> ();
		array.Add (effect1);
		
		array.Add (effect2);
		
		array.Add (effect3);
		
		array.Add (effect4);
		
		array.Add (effect5);
		
		array.Add (effect6);
		
		array.Add (effect7);
		
		array.Add (effect8);
		
		array.Add (effect9);
		
		array.Add (effect10);
		
		array.Add (effect11);
		
		array.Add (effect12);
		
		array.Add (effect13);
		
		array.Add (effect14);
		
		array.Add (effect15);
		
		array.Add (effect16);
		
		array.Add (effect17);
		
		array.Add (effect18);
		
		array.Add (effect19);
		
		array.Add (effect20);
		
		array.Add (effect21);
		
		array.Add (effect22);
		
		array.Add (effect23);
		
		array.Add (effect24);
		
		array.Add (effect25);
		array.Add (effect26);
		array.Add (effect27);
		array.Add (effect28);
		array.Add (effect29);
		array.Add (effect30);
		array.Add (effect31);
		ParticleExamples = array.ToArray ();
	}
	
	/// <summary>
	/// 所有变量的初始化
	/// </summary>
	private void initData ()
	{
		// Resets the shared Commondata statics along with this level's own fields, so nothing
		// carries over from the previous level.
		Commondata.menulayer_iscanplay = true;
		
		Commondata.game_is_pause = false;
		
		//颗粒获取数量
		Commondata.current_bull_number = 0;
		//目前分数
		Commondata.current_Fraction = 0;
		Commondata.max_Fraction = 0;
		Commondata.current_level_add_coin = 0;
		Commondata.Combo_number = 0;
		Commondata.Combo_RewardBull = 0;
		Commondata.current_game_time = 0;
		Commondata.current_game_star = 0;
		Commondata.time_model_show = true;
		Commondata.game_is_end = false;
		// All three star flags start as available.
		star_can_1 = star_can_2 = star_can_3 = true;
		Target_current_time = 0;
		Target_current_number = 0;
		gamecanstar = false;
		iswinorlose = false;
		ball_is_fire = false;
		_fired = false;
		costCoin = false;
		// levelScore must already have been found by InitPanel.
		levelScore.GetComponent<UILabel> ().text = "0";
		lose_wait_time = 0;
		hingeNumber = 0;
		Commondata.current_game_addType = 0;
		haveBounce = false;
		// The bounce point starts at the shooter, the same place the cannon was moved to in Start.
		BouncePosition = GetShooterPosition();
		
		//先初始化发射线上的点
		initLineArray ();
		
		// Top markers are set up after the guide dots, and the cleanup of ball_54_list runs last.
		initTopNum ();

		initOtherData ();
	}

	/// <summary>
	/// Initializes the data.
	/// </summary>
	private void initOtherData ()
	{
		// Unity's boolean test on tmp skips entries whose objects have already been destroyed, so
		// only live bubbles are destroyed here.
		foreach (Bubble tmp in ball_54_list) {
			if (tmp)
				Destroy (tmp.gameObject);
		}
		// The list is emptied even for destroyed entries, so stale references never remain.
		ball_54_list.Clear ();
	}
	
	/// <summary>
	/// 检测是否是奖励气泡
	/// </summary>
	public void RewardSpecialBall ()
	{
		// Only sets the flag; nothing else happens here.
		reward_is_special_ball = true;
	}
	
	/// <summary>
	/// 关卡方向线初始化
	/// </summary>
	private void initLineArray ()
	{
		// The pool is built once. Later calls return early, so the dots and their looping tweens
		// are not duplicated.
		if (linearray.Count > 0) {
			return;
		}
		// Each of the linepoint_number slots gets three pooled copies: the straight dot, a middle
		// dot and an end dot used for the bounce trail. All three lists share the same index.
		for (var i = 0; i < linepoint_number; i++) {

			// Parenting to lineMesh means that rotating lineMesh in ResetLineArrayPoint swings
			// every dot with it.
			GameObject lineBubble1 =Instantiate(LineQiu);
			lineBubble1.transform.parent = lineMesh.transform;
			linearray.Add (lineBubble1);
			linearray [i].transform.parent = lineMesh.transform;
			// Records the dot's world position at creation, before lineOfBull lays the dots out.
			linearray_position.Add (lineBubble1.transform.position);
			linearray [i].SetActive (false);

			GameObject lineBubble2 =Instantiate(LineQiu);
			lineBubble2.transform.parent = lineMesh.transform;
			linearray_middle.Add (lineBubble2);
			linearray_middle [i].gameObject.SetActive (false);

			// A true flag means the dot's bounce trail is not armed. The dot must first be seen
			// inside the walls, where the flag becomes false, before it can spawn a trail.
			linearray_middle_bool.Add (true);
			

			GameObject lineBubble3 =Instantiate(LineQiu);
			lineBubble3.transform.parent = lineMesh.transform;
			linearray_end.Add (lineBubble3);
			linearray_end [i].gameObject.SetActive (false);

			linearray_end_bool.Add (true);
		}
		// Starts the upward motion as soon as the pool exists.
		lineOfBull ();
	}
	
	/// <summary>
	/// 每点的下落特效
	/// </summary>
	private void lineOfBull ()
	{
		for (int i = 0; i < linepoint_number; i++) {
			// Dots start 40 units apart. Each one tweens to the loop's top, n * 40, taking 0.3 s for
			// every 40 units, so all dots move at the speed of the loop in complete(). For example,
			// with 20 dots, dot 0 travels 800 units in 6 s.
			linearray [i].transform.position = new Vector3 (0, i * 40, 0) + lineMesh.transform.position;
			
			Hashtable hash = new Hashtable ();
			
			hash.Add ("y", linepoint_number * 40);
			
			hash.Add ("time", (linepoint_number - i) * 0.3f);
			
			hash.Add ("easetype", iTween.EaseType.linear);
			// When the first leg ends, iTween sends "complete" with the dot's index to this
			// manager's object, which switches the dot to an endless loop.
			hash.Add ("oncomplete", "complete");
			hash.Add ("oncompleteparams", i);
			hash.Add ("oncompletetarget", gameObject);
			// Local coordinates keep the motion along lineMesh's own y axis, so it follows the aim
			// rotation.
			hash.Add ("islocal", true);
			
			iTween.MoveTo (linearray [i].gameObject, hash);
		}
	}
	
	/// <summary>
	/// 每个点的移动轨迹
	/// </summary>
	/// <param name='s'>
	/// S.
	/// </param>
	void complete (int s)
	{
		//重置久而久之积累的误差
		linearray [s].transform.position = lineMesh.transform.position;
		
		Hashtable hash = new Hashtable ();
		
		hash.Add ("y", linepoint_number * 40);
		
		// One full cycle over the whole height takes 20 * 0.3 = 6 seconds with 20 dots, which
		// matches the speed of the first leg.
		hash.Add ("time", linepoint_number * 0.3f);
		
		hash.Add ("easetype", iTween.EaseType.linear);
		
		// Each cycle restarts from the reset start point, so the dot keeps running from 0 to 800
		// local units with 20 dots.
		hash.Add ("loopType", "loop");
		
		hash.Add ("islocal", true);
		
		iTween.MoveTo (linearray [s].gameObject, hash);
	}
	
	/// <summary>
	/// 清楚所有的中间点和方向点
	/// </summary>
	private void ClearLineArrayPoint ()
	{
		// Setting the scale to zero and deactivating hides each dot. Setting both flags to true
		// disarms the trails until the dots are seen inside the walls again.
		for (int i = 0; i < linepoint_number; i++) {
			SetPoint.Set (0f, 0f, 0f);
			linearray [i].transform.localScale = SetPoint;
			linearray [i].SetActive (false);
			linearray_middle [i].gameObject.SetActive (false);
			linearray_middle_bool [i] = true;
			// Stopping the tweens halts any trail that is still moving.
			iTween.Stop (linearray_middle [i]);
			linearray_end [i].gameObject.SetActive (false);
			linearray_end_bool [i] = true;
			iTween.Stop (linearray_end [i]);
		}
		// Clears the guide-point counters and the side flag, so the next aim starts without a
		// height cut.
		current_line_point = 0;
		left_point = 0;
		right_point = 0;
		left_is_canRecord = false;
		right_is_canRecord = false;
		isRight = false;
	}
	
	/// <summary>
	/// 手动发射的时候重设两边的反射点
	/// </summary>
	private void ResetLineArrayPoint (Finger f)
	{
		// The finger's screen point is taken at depth 0 before conversion to world space.
		SetPoint.Set (f.x, f.y, 0);
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint (SetPoint);
		
		
		Vector3 shooterPosition = GetShooterPosition ();
		// The angle is updated only when the finger is level with or above the shooter; lower
		// touches keep the previous angle.
		if (worldPoint.y >= shooterPosition.y) {
			// Converts the direction from shooter to finger into degrees; for example, a finger
			// straight above the shooter gives 90.
			_shootingAngle = 180f / Mathf.PI * Mathf.Atan2 (worldPoint.y - shooterPosition.y, worldPoint.x - shooterPosition.x);
			// Keeps the aim at least G.shootingMinAngle away from horizontal on both sides.
			_shootingAngle = Mathf.Clamp (_shootingAngle, 0 + G.shootingMinAngle, 180 - G.shootingMinAngle);
			// Dots travel along local +y, so an aim of 90 means no rotation, and an aim of 60
			// turns lineMesh by -30.
			lineMesh.transform.rotation = Quaternion.Euler (0, 0, _shootingAngle - 90);
			angleOfLine = _shootingAngle * 2;
			if (isRight) {
				// In this branch the x offset is subtracted at the tween targets below rather than
				// added.
				xPoint = 40 * Mathf.Cos ((angleOfLine - 90) * Mathf.PI / 180);
				yPoint = 40 * Mathf.Sin ((angleOfLine - 90) * Mathf.PI / 180);
				// The second trail point lies twice as far along the same direction.
				x1Point = xPoint * 2;
				y1Point = yPoint * 2;
			} else {
				// Example with a 60-degree aim: angleOfLine is 120, so 270 - 120 = 150 degrees,
				// giving xPoint -34.6 and yPoint 20. After lineMesh's -30 rotation this points at
				// 120 degrees, the mirror of 60 about a vertical wall.
				xPoint = 40 * Mathf.Cos ((270 - angleOfLine) * Mathf.PI / 180);
				yPoint = 40 * Mathf.Sin ((270 - angleOfLine) * Mathf.PI / 180);
				x1Point = xPoint * 2;
				y1Point = yPoint * 2;
			}
			
			
		}
		for (int i = 0; i < linepoint_number; i++) {

			// Each dot is recolored to the current shooter type on every call, so the guide
			// follows the loaded bubble.
			qiuqiusprite scripqiu = linearray [i].GetComponent<qiuqiusprite> ();

			scripqiu.ChangegameSprite (_shooter.type);
			
			SetPoint.Set (1, 1, 1);
			linearray [i].transform.localScale = SetPoint;
			//如果该点已经在转子的上部分了，那么该点高度不在继续运动
			if (current_line_point > 0) {
				// Any dot higher than the recorded guide point is hidden by a zero scale while it
				// keeps moving.
				if (linearray [i].transform.position.y > linearray_position [current_line_point - 1].y) {
					SetPoint.Set (0f, 0f, 0f);
					linearray [i].transform.localScale = SetPoint;
					continue;
				}
			}
			
			// A dot within one radius of either side of _boundRect counts as having reached the
			// wall.
			if (linearray [i].transform.position.x > _boundRect.right - G.radius
			    || linearray [i].transform.position.x < _boundRect.left + G.radius) {
				SetPoint.Set (1f, 1f, 1f);
				linearray_end [i].gameObject.transform.localScale = SetPoint;
				// With no guide point recorded there is no height to cut the end dot at.
				if (current_line_point > 0 && linearray_end [i].transform.position.y > linearray_position [current_line_point - 1].y) {
					SetPoint.Set (0f, 0f, 0f);
					linearray_end [i].gameObject.transform.localScale = SetPoint;
				}
				
				// Both flags false means the dot was inside the walls on an earlier call. This
				// allows one trail per crossing, because the flags are set to true straight away.
				if (!linearray_middle_bool [i] && !linearray_end_bool [i]) {

					qiuqiusprite scripqiu1 = linearray_middle [i].GetComponent<qiuqiusprite> ();
					
					scripqiu1.ChangegameSprite(_shooter.type);
					
					linearray_middle_bool [i] = true;
					// The middle and end dots start at the main dot's position and then head off
					// along the mirrored direction.
					linearray_middle [i].transform.position = linearray [i].transform.position;
					linearray_middle [i].gameObject.SetActive (true);

					qiuqiusprite scripqiu2 = linearray_end[i].GetComponent<qiuqiusprite>();
					
					scripqiu2.ChangegameSprite(_shooter.type);
					
					linearray_end_bool [i] = true;
					linearray_end [i].transform.position = linearray [i].transform.position;
					linearray_end [i].gameObject.SetActive (true);
					
					
					Hashtable hash = new Hashtable ();
					Hashtable hash1 = new Hashtable ();
					float obj_x;
					float obj_y;
					float obj_x1;
					float obj_y1;
					if (isRight) {
						// The middle dot's target is one 40-unit step along the mirrored
						// direction, and the end dot's target is two steps.
						obj_x = linearray [i].transform.localPosition.x - xPoint;
						obj_y = linearray [i].transform.localPosition.y + yPoint;
						obj_x1 = linearray [i].transform.localPosition.x - x1Point;
						obj_y1 = linearray [i].transform.localPosition.y + y1Point;
					}else{
						obj_x = linearray [i].transform.localPosition.x + xPoint;
						obj_y = linearray [i].transform.localPosition.y + yPoint;
						obj_x1 = linearray [i].transform.localPosition.x + x1Point;
						obj_y1 = linearray [i].transform.localPosition.y + y1Point;
					}
					hash.Add ("x", obj_x);
					hash.Add ("y", obj_y);
					
					// Each trail lasts 0.3 seconds, the time a guide dot takes to cover the same
					// 40-unit spacing.
					hash.Add ("time", 0.3f);
					hash.Add ("easetype", iTween.EaseType.linear);
					hash.Add ("loopType", iTween.LoopType.none);
					hash.Add ("islocal", true);
					hash.Add ("oncomplete", "completelineMiddle");
					hash.Add ("oncompleteparams", i);
					hash.Add ("oncompletetarget", gameObject);
					
					iTween.MoveTo (linearray_middle [i].gameObject, hash);
					
					// The end dot follows a two-point path: first the middle dot's target, then
					// twice as far out.
					Vector3[] tmpPath = new Vector3[2];
					
					SetPoint.Set (obj_x, obj_y, 0);
					
					tmpPath [0] = SetPoint;
					
					SetPoint.Set (obj_x1, obj_y1, 0);
					
					tmpPath [1] = SetPoint;
					
					hash1.Add ("path", tmpPath);
					hash1.Add ("time", 0.3f);
					hash1.Add ("easetype", iTween.EaseType.linear);
					hash1.Add ("loopType", iTween.LoopType.none);
					hash1.Add ("islocal", true);
					hash1.Add ("movetopath", false);
					// When the path ends, completelineEnd hides the end dot, just as
					// completelineMiddle hides the middle dot.
					hash1.Add ("oncomplete", "completelineEnd");
					hash1.Add ("oncompleteparams", i);
					hash1.Add ("oncompletetarget", gameObject);
					iTween.MoveTo (linearray_end [i].gameObject, hash1);

					// Only one bounce trail is shown at a time; the trails of all other slots are
					// hidden and their tweens stopped.
					for (int j = 0; j < linepoint_number; j++) {
						if (j != i) {
							linearray_middle [j].gameObject.SetActive (false);
							linearray_end [j].gameObject.SetActive (false);
							iTween.Stop (linearray_end [j]);
							iTween.Stop (linearray_middle [j]);
						}
					}
				}
				// The main dot past the wall is hidden by a zero scale but stays active, so its
				// looping tween keeps running.
				SetPoint.Set (0, 0, 0);
				linearray [i].transform.localScale = SetPoint;
			} else {
				SetPoint.Set (1f, 1f, 1f);
				linearray [i].transform.localScale = SetPoint;
				linearray_middle [i].gameObject.SetActive (false);
				// Inside the walls, both flags are set to false to arm a trail for this dot's next
				// wall crossing.
				linearray_middle_bool [i] = false;
				linearray_end [i].gameObject.SetActive (false);
				linearray_end_bool [i] = false;
			}
		}
	}
	
	/// <summary>
	/// 中间的每个点的轨迹
	/// </summary>
	/// <param name='i'>
	/// Index of the point.
	/// </param>
	void completelineMiddle (int i)
	{
		// Only hides the dot. Its flag stays true, so the slot spawns no new trail until the dot
		// is seen inside the walls again.
		linearray_middle [i].gameObject.SetActive (false);
	}
	
	/// <summary>
	/// 边缘的每个线的轨迹
	/// </summary>
	/// <param name='i'>
	/// Index of the point.
	/// </param>
	void completelineEnd (int i)
	{
		// Hides the end dot once its two-point path finishes, ending that bounce trail.
		linearray_end [i].gameObject.SetActive (false);
	}
}
