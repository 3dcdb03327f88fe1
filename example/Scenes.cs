// The scenes the game loads by name, built as Unity would load them: the GameObjects the scripts
// find by name, path or tag, the project's components on them and their public fields wired.
// Blank Sprites, AudioClips and Textures named after their field stand for the art and sound. A
// prefab is an object under the inactive holder "Prefabs": it runs nothing, and its copies start
// active. World units are screen pixels, the screen centre at the origin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static Dictionary<string, GameObject> named;
	static List<GameObject> made;
	static List<KeyValuePair<GameObject, bool>> roots;
	static GameObject prefabs;
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

	public static void Register()
	{
		Host.SpriteRadius = G.radius;   // the bubbles are the only sprites the game adds a collider to
		Host.RegisterScene("MainStartScene", () => Build(StartScene));
		Host.RegisterScene("MainMenuScene", () => Build(MenuScene));
		Host.RegisterScene("MainPlayScene", () => Build(PlayScene));
	}

	/// <summary>A component type of the game or of the stand-ins, by its name.</summary>
	public static Type FindType(string name)
	{
		Type t;
		if (!types.TryGetValue(name, out t)) {
			t = new[] { typeof(BubbleManager).Assembly, typeof(GameObject).Assembly, typeof(Scenes).Assembly }.SelectMany(a => a.GetTypes())
				.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
			if (t == null) throw new ArgumentException("no component type " + name);
			types[name] = t;
		}
		return t;
	}

	// Everything is made under inactive roots, wired, and only then switched on, so that Awake and
	// OnEnable see a wired scene, as after Unity's scene load.
	static void Build(Action scene)
	{
		named = new Dictionary<string, GameObject>();
		made = new List<GameObject>();
		roots = new List<KeyValuePair<GameObject, bool>>();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		Tree("Main Camera#MainCamera:Camera");
		scene();
		foreach (GameObject go in made)
			foreach (Component c in go.GetComponents<Component>())
				if (c.GetType().Assembly == typeof(BubbleManager).Assembly) Wire(c);
		foreach (var r in roots) r.Key.SetActive(r.Value);
	}

	static void StartScene()
	{
		Tree(@"
UI Root
 Camera:Camera
 FaceBookLogin:LoginOrLogout
 BGSwitch:VisibleBG
 BG
 PlayButton:StartPlayButton");
	}

	static void MenuScene()
	{
		Tree(@"
UI Root:MainMenu
 Camera:Camera
 HeaderBackground 1
 Text_heart:Text,Gamedata
 Text_coin:Text,Gamedata
 GoogleBtn
 GameCenterBtn
 Buttonset
 RewardButton:TaskNumber
  LabelEdit:UILabel
 PanelBG!
 PanelPlay!:playStarEffect
  Type!
  Type1!
  Type2!
  Type3!
  Type4!
  winStarLeft!
  winStarMiddle!
  winStarRight!
  HeartImage@-150,330:itweenpath
  PlayButton@0,-200
   buttonheart!
 PanelSet!
  Buttonmusic:UISprite,UIButton
  Buttonsound:UISprite,UIButton
 TaskPanel!
 RatePanel!
 FaceBookPanel!:FbLoginStatus,FriendsRankStatus,FriendScoreRank,DrawImage
  FbStatusText:UILabel
  rawPicTexture:UITexture
  FriendRankPanel!
   friendRankContiner
 GoogleFriend!
 NoEnoughHeart!
 plan_purchases!
Map:ScrollRect,PanelMoveControl
 Dog@0,-300:Dogpath
 Bee:SpriteRenderer,TheBeesPath
 Owl:SpriteRenderer,TheowlPath
 Scorpion:scorpionPath
 Clock:clockRotate
 Flag:LevelEffect");
		for (int i = 1; i <= 9; i++)
			Tree(@"
Task" + i + @":TaskItem
 progress:UIProgressBar
  leftLabel:UILabel
  rightLabel:UILabel
 description:UILabel
 rightLabel2:UILabel
 LabelEdit:UILabel=" + i + @"
 getReward!", O("TaskPanel"));
		Transform map = O("Map").transform;
		var nodes = Enumerable.Range(1, G.GameMaxLevel).Select(i => Tree(i + "@" + (i % 4 * 100 - 150) + "," + (i * 80 - 380), map.gameObject).name).ToArray();
		Prefab(@"
heart_effect:ParticleSystem
FriendScoreRankPrb
 FriendName:UILabel
 TouXiang:UITexture
 Score_lv:UILabel
 Score_star:UILabel
 RankNum:UILabel");
		Set(Get<Dogpath>("Dog"), "path", nodes);
		Set(Get<itweenpath>("HeartImage"), "path", new[] { "HeartImage", "PlayButton" });
		Set(Get<TheBeesPath>("Bee"), "path_1", Pick(nodes, 1, 3), "path_2", Pick(nodes, 2, 4), "path_3", Pick(nodes, 3, 5), "Ani_Play_Speed", 0.1f);
		Set(Get<TheowlPath>("Owl"), "path_1", Pick(nodes, 4, 6), "path_2", Pick(nodes, 5, 7), "path_3", Pick(nodes, 6, 8), "Ani_Play_Speed", 0.1f);
		Set(Get<scorpionPath>("Scorpion"), "path", Pick(nodes, 1, 2), "time", 5f);
	}

	static void PlayScene()
	{
		Tree(@"
Controller#BallController:BubbleManager,BubbleGrid
ball_parent
compressor
cannon@0,-270:SpriteRenderer
Createbull
 bullendPosition@0,-270
 bullbeginPosition@-90,-300:bullpath
 PathTop@-45,-255
 shoot_point@0,-270
Plane_animation@80,-285:SpriteRenderer,Sprite_Animation
lineMesh@0,-270
HugePopFire1@0,60
-Meshes:RoundedLevel
 -Ball
game_bg:SpriteRenderer
CharistmasTree!
effect_snow!
effect_huoshan!
effect_cloud!
fiveshooteffect!
monster_54!@0,-300:SpriteRenderer
SavaAnimationEndPos@-190,370
FireWork1@-150,250
FireWork2@150,250
FireWork3@-100,100
FireWork4@100,100
FireworkChani@-240,320
FireworkChani2@240,320
CreateMesh:Rigidbody2D,MoveBubbleGrid,RoundedMoveLevel,CreateMesh
 BallOfContain
Bottom@0,-370
 Pot1@-180,0:CircleCollider2D,Pot
 Pot2@-60,0:CircleCollider2D,Pot
 Pot3@60,0:CircleCollider2D,Pot
 Pot4@180,0:CircleCollider2D,Pot
 Pen1@-120,20:CircleCollider2D,TrigerPen
 Pen2@0,20:CircleCollider2D,TrigerPen
 Pen3@120,20:CircleCollider2D,TrigerPen
 MonsterExit@0,-1940:CircleCollider2D,monsterCollider
 PotTarget@-200,600
UI Root:MainLayerManager
 Camera:Camera
 touch_obj#touchzone
 Text_heart@-180,380:Text,Gamedata
 Text_coin@180,380:Text,Gamedata
 PanelMain
  LevelScore@0,370:UILabel=0
  LevelTarget@-100,370:target
   Target1!
   Target2!
   Target3!
   Target4!
   Target5!
  BubbleNum@-200,-380:UILabel,NumberChange
  scoreText:Text,Gamedata
  ProgressBar:UIProgressBar,ProgressChange
  TargetNum:UILabel,numChanged
  StarImageLeft!@-60,340
  StarImageMiddle!@0,340
  StarImageRight!@60,340
  Stars:starManager
   starLeftTransform@-60,0
   starMiddleTransform@0,0
   starRightTransform@60,0
 GameTargetPanel!:endanim,ClipEvents
  traget1!
  traget2!
  traget3!
  traget4!
  traget5!
 Panel_guide!
 PanelFinger!:guideAncion
  Sprite
  PanelBack
 PanelBG!
 Panelpause!
 Panelwin!:winStarEffect
  GooglePlusShare
  LabelRewardNum:UILabel
  Labelscore:UILabel
  TextReward:Text,Gamedata
  TextFenshu:Text,Gamedata
  winStarLeft:TweenScale
  winStarMiddle:TweenScale
  winStarRight:TweenScale
 WinAnimation!:Image,EndAnimationAction
  childrenAnimation
 Panellose!
 Panel_buy_time!
  loseText1!
   TextEdit:UILabel
 Panel_buy_bubble!
  loseText2!
   TextEdit:UILabel
  loseText3!
   TextEdit:UILabel
  loseText4!
   TextEdit:UILabel
  loseText5!
   TextEdit:UILabel
 PanelExit!
  LabelMiddle
  LabelMiddle2
 PanelSet!
  Buttonmusic:UIButton
  Buttonsound:UIButton
 Panel_buy_clour!
  Buttonbuy
  NagtiveButton
 Panel_buyclean!
  Buttonbuy
  NagtiveButton
 Panel_nolife!
 Panel_no_coin!
 FaceBookPanel!
 plan_purchases!
 Exchange_button!
 DaoJU!
  Image_clour:UILabel,Propsscript
  Image_clean:UILabel,Propsscript");
		// The bubbles: the names are what Pot and TrigerPen look for in a contact. The bounce bubbles
		// carry the colliders a flying shot meets; the game adds the others. The 54's head drives the
		// small monster of type 5; the 53 is also type 4's big monster, so its head drives both.
		string bubble = ":Bubble,SpriteRenderer\n", bounce = ":Bubble,SpriteRenderer,CircleCollider2D\n",
			head = " naodai:CircleCollider2D,Animator,MonsterAnimMashineController";
		Prefab("ball" + bubble + "ball_21_26" + bubble + " child\nball_39" + bubble + "ball_40" + bubble + "ball_51" + bubble
			+ "Ball53" + bubble + head + ",BigMonsterAnimMashineController\nBall54" + bubble + head + "\nball_55" + bubble + "ball_56" + bubble
			+ "BounceBall69" + bounce + "BounceBall71" + bounce + @"
popNumPrefab@0,60:UILabel,EditPopNumber=3
thePrefab#Mesh:SpriteRenderer
HingeSet
 chain 12:HingeJoint2D
boxPrefab:MoveMode
SavaAnimation:SpriteRenderer
SaveThreePrefab:SpriteRenderer
SaveSevenPrefab:SpriteRenderer
SavaAnimation_dogbone:SpriteRenderer,TweenScale
SavaAnimation_dogbone2:SpriteRenderer
MoveCloudPrefab:SpriteRenderer,cloudMoveControl
RightToLeftPrefab
LeftToRightPrefab
RightToLeftPrefab2
LeftToRightPrefab2
tuowei:ParticleSystem
baiquan:ParticleSystem
xuanwo
winWhitePrefab
LineQiu:SpriteRenderer,qiuqiusprite
starLeft:starmoveLeft
starMiddle:starmoveMiddle
starRight:starmoveRight
ScorePopPerfab:FractionScript
 num1:SpriteRenderer
 num2:SpriteRenderer
 num3:SpriteRenderer
ballFallEffect:ParticleSystem
monsterPoint
ball_53_move
ball_54_move
" + string.Join("\n", Enumerable.Range(1, 31).Select(i => "effect" + i + ":ParticleSystem")));
		foreach (var s in new[] { "Left", "Middle", "Right" })
			Set(O("star" + s).GetComponents<MonoBehaviour>()[0], "path", new[] { "star" + s + "Transform", "StarImage" + s });
		foreach (string n in new[] { "SavaAnimation_dogbone", "winStarLeft", "winStarMiddle", "winStarRight" })
			Get<TweenScale>(n).enabled = false;
		Set(Get<BubbleManager>("Controller"), "ball_53", "Ball53", "ball_54", "Ball54", "ball_69", "BounceBall69", "ball_71", "BounceBall71",
			"CreateParent", "CreateMesh", "p_change", "ProgressBar", "n_change", "TargetNum", "p_clour", "Image_clour", "p_clean", "Image_clean",
			"isFirstTouch", false);
		Set(Get<bullpath>("bullbeginPosition"), "path", new[] { "bullbeginPosition", "PathTop", "bullendPosition" },
			"path_back", new[] { "bullendPosition", "bullbeginPosition" }, "path_shoot", new[] { "bullbeginPosition", "bullendPosition" });
		Set(Get<Sprite_Animation>("Plane_animation"), "Ani_Play_Speed", 0.05f, "shoot_begin", Frames("shoot_begin", 45));
		Set(Get<CreateMesh>("CreateMesh"), "control", "Controller");
		// The target panel's clip: the dialog sound as it opens, then it closes into the game.
		Set(Get<ClipEvents>("GameTargetPanel"), "times", new[] { 0f, 2f }, "events", new[] { "playDialogShow", "closeAnimation" });
		Set(Get<target>("LevelTarget"), "targets", Enumerable.Range(1, 5).Select(i => "Target" + i).ToArray());
		Get<CircleCollider2D>("MonsterExit").isTrigger = true;
		// Colliders as large as what they stand for: a bubble for the heads and bounce bubbles, the
		// pots and pens side by side 60 wide; the exit across the screen, its top at y -310, between
		// where a shot is thrown away (-300) and the pens, so that each falling monster crosses it first.
		foreach (GameObject go in made.Where(g => g.GetComponent<CircleCollider2D>() != null))
			go.GetComponent<CircleCollider2D>().radius = go.name == "MonsterExit" ? 2000f : go.name.StartsWith("Pot") || go.name.StartsWith("Pen") ? 30f : G.radius;
		// The moving board's body: the game hangs it (add 2) or turns it (add 1) where it wants it.
		Get<Rigidbody2D>("CreateMesh").isKinematic = true;
		Set(Get<EditPopNumber>("popNumPrefab"), "path", new[] { "HugePopFire1", "BubbleNum" });
		Set(Get<NumberChange>("BubbleNum"), "text", "BubbleNum");
		Set(Get<guideAncion>("PanelFinger"), "controller", "Controller", "NguiCamera", "Camera");
		Set(Get<winStarEffect>("Panelwin"), "dealy", 0.5f);
		for (int i = 1; i <= 7; i++) {
			Component c = i <= 4 ? (Component)Get<Pot>("Pot" + i) : Get<TrigerPen>("Pen" + (i - 4));
			Set(c, "score", 100, "position", "PotTarget", "levelScore", "LevelScore");
		}
	}

	// One object a line, one space of indent a level deeper: Name[!][@x,y][#tag][:Comp,Comp][=text].
	// "!" starts it inactive, "@" is its local position, "=" the text of its UILabel or Text.
	static GameObject Tree(string spec, GameObject under = null)
	{
		var stack = new List<GameObject>();
		GameObject first = null;
		foreach (string line in spec.Split('\n')) {
			string s = line.TrimEnd('\r').TrimStart(' ');
			if (s.Length == 0) continue;
			int depth = line.Length - line.TrimStart(' ').Length;
			string text = Cut(ref s, '='), comps = Cut(ref s, ':'), tag = Cut(ref s, '#'), pos = Cut(ref s, '@');
			GameObject parent = depth > 0 ? stack[depth - 1] : under;
			var go = new GameObject(s.TrimEnd('!'));
			if (parent == null) {
				go.SetActive(false);
				roots.Add(new KeyValuePair<GameObject, bool>(go, !s.EndsWith("!")));
			} else {
				go.transform.parent = parent.transform;
				go.SetActive(!s.EndsWith("!"));
			}
			float[] p = pos == null ? new float[2] : pos.Split(',').Select(float.Parse).ToArray();
			go.transform.localPosition = new Vector3(p[0], p[1], 0f);
			if (tag != null) go.tag = tag;
			foreach (string c in (comps ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) go.AddComponent(FindType(c));
			if (text != null) {
				UILabel l = go.GetComponent<UILabel>();
				if (l != null) l.text = text; else go.GetComponent<UnityEngine.UI.Text>().text = text;
			}
			if (!named.ContainsKey(go.name)) named[go.name] = go;
			made.Add(go);
			stack.RemoveRange(depth, stack.Count - depth);
			stack.Add(go);
			first = first ?? go;
		}
		return first;
	}

	static void Prefab(string spec) { Tree(spec, prefabs); }

	static string Cut(ref string s, char c)
	{
		int i = s.IndexOf(c);
		if (i < 0) return null;
		string r = s.Substring(i + 1);
		s = s.Substring(0, i);
		return r;
	}

	static GameObject O(string name)
	{
		GameObject go;
		if (!named.TryGetValue(name, out go)) throw new ArgumentException("no object " + name + " in the scene");
		return go;
	}

	static T Get<T>(string name) where T : Component { return O(name).GetComponent<T>(); }

	static string[] Pick(string[] a, params int[] i) { return i.Select(k => a[k]).ToArray(); }

	// Sets fields by name, whatever their access. A string stands for the object of that name when
	// the field holds an object, a GameObject for its component of the field's type.
	static void Set(Component c, params object[] kv)
	{
		for (int i = 0; i < kv.Length; i += 2) {
			FieldInfo f = c.GetType().GetField((string)kv[i], All);
			f.SetValue(c, Value(kv[i + 1], f.FieldType));
		}
	}

	static object Value(object v, Type t)
	{
		if (t.IsArray && v is string[]) {
			var a = (string[])v;
			Array r = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) r.SetValue(Value(a[i], t.GetElementType()), i);
			return r;
		}
		if (v is string && t != typeof(string)) v = O((string)v);
		if (v is GameObject && typeof(Component).IsAssignableFrom(t)) return ((GameObject)v).GetComponent(t);
		return v;
	}

	// What the scene gives every script: a field still empty gets the object named like it, or a
	// blank asset named after it (ten frames for a Sprite array); other lists and arrays are empty,
	// as Unity's serialization leaves them.
	static void Wire(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (v != null && !(v is Array && ((Array)v).Length == 0)) continue;
			if (t == typeof(Sprite[])) f.SetValue(c, Frames(f.Name, 10));
			else if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture2D)) f.SetValue(c, Asset(t, f.Name));
			else if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && named.ContainsKey(f.Name)) f.SetValue(c, Value(f.Name, t));
			else if (v == null && t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
		}
	}

	static Sprite[] Frames(string name, int n) { return Enumerable.Range(0, n).Select(i => (Sprite)Asset(typeof(Sprite), name + "_" + i)).ToArray(); }

	static UnityEngine.Object Asset(Type t, string name)
	{
		var a = (UnityEngine.Object)(t.GetConstructor(All, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : Activator.CreateInstance(t, 2, 2));
		a.name = name;
		return a;
	}
}
