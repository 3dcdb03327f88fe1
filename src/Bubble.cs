using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One bubble: on a grid, in the shooter slots or falling. Its sprite is set by whoever creates or
/// changes it (BubbleManager.GetOneBubbleAtPosition and the special effects).
/// </summary>
public class Bubble : MonoBehaviour
{
	/// <summary>
	/// Each value is the number in its name, the number the level files hold. Color1..8 are the
	/// plain colours; Color61..68 are a colour with a moving cloud (colour + 60) and Color81..88 a
	/// colour hung on the moving board (colour + 80).
	/// </summary>
	public enum Type
	{
		None = 0,
		Color1 = 1, Color2 = 2, Color3 = 3, Color4 = 4, Color5 = 5, Color6 = 6, Color7 = 7, Color8 = 8,
		//道具：清除、彩虹、炸弹、横排、整盘掉落
		Color11 = 11, Color12 = 12, Color13 = 13, Color14 = 14, Color15 = 15,
		//被锁住的颜色(颜色+20)
		Color21 = 21, Color22 = 22, Color23 = 23, Color24 = 24, Color25 = 25, Color26 = 26, Color27 = 27, Color28 = 28, Color29 = 29,
		//特殊气泡
		Color31 = 31, Color32 = 32, Color33 = 33, Color34 = 34, Color35 = 35, Color36 = 36, Color37 = 37, Color38 = 38, Color39 = 39, Color40 = 40,
		Color41 = 41, Color42 = 42, Color43 = 43, Color44 = 44, Color45 = 45,
		//小动物和怪物
		Color51 = 51, Color52 = 52, Color53 = 53, Color54 = 54, Color55 = 55, Color56 = 56, Color57 = 57, Color58 = 58,
		//带移动云的颜色(颜色+60)
		Color61 = 61, Color62 = 62, Color63 = 63, Color64 = 64, Color65 = 65, Color66 = 66, Color67 = 67, Color68 = 68,
		//反弹气泡
		Color69 = 69, Color70 = 70, Color71 = 71, Color72 = 72,
		//挂在活动盘上的颜色(颜色+80)
		Color81 = 81, Color82 = 82, Color83 = 83, Color84 = 84, Color85 = 85, Color86 = 86, Color87 = 87, Color88 = 88,
		//普通颜色的范围
		Bubble_1 = Color1, Bubble_8 = Color8,
		//横移颜色的范围(颜色+80)
		C_HorizontalMove_red = Color81, C_HorizontalMove_blue = Color88
	}

	public Type type;
	public int row;
	public int col;
	/// <summary>
	/// Already counted or already set off by an effect.
	/// </summary>
	public bool isRanged;
	/// <summary>
	/// Already scored by a pot at the bottom.
	/// </summary>
	public bool isColliderRanged;
	/// <summary>
	/// Set when the flying shooter meets a bounce bubble; BubbleManager then takes the new
	/// direction from PositionOfCollider and clears it.
	/// </summary>
	public bool isCollision;
	public bool isShooter;
	/// <summary>
	/// The moving cloud that covers this bubble, if any.
	/// </summary>
	public GameObject moveColudCh;
	/// <summary>
	/// Frames a Color32 (vortex) bubble shows in turn.
	/// </summary>
	public Sprite[] bull_sprite;
	/// <summary>
	/// Hits left for a snow bubble.
	/// </summary>
	public int current_level;

	private float spriteTime;
	private int spriteIndex;

	void Update ()
	{
		if (type != Type.Color32 || bull_sprite == null || bull_sprite.Length == 0) {
			return;
		}
		spriteTime += Time.deltaTime;
		if (spriteTime > 0.2f) {
			spriteTime = 0f;
			spriteIndex = (spriteIndex + 1) % bull_sprite.Length;
			GetComponent<SpriteRenderer> ().sprite = bull_sprite [spriteIndex];
		}
	}

	/// <summary>
	/// A level-data cell: the number of the type; above 100 it is the type plus 100 (a bubble with
	/// a collider in game type 5).
	/// </summary>
	public static Type CharToType (string cell)
	{
		int number = int.Parse (cell);
		if (number > 100) {
			number -= 100;
		}
		return (Type)number;
	}

	/// <summary>
	/// A random entry of the list, or None when it is empty.
	/// </summary>
	public static Type GetRandomColorFromList (List<Type> types)
	{
		if (types == null || types.Count == 0) {
			return Type.None;
		}
		return types [Random.Range (0, types.Count)];
	}

	/// <summary>
	/// The pop: after the delay the sound plays, a plain colour shows its burst, and the bubble is
	/// destroyed.
	/// </summary>
	public void BeginRemove (float delay, AudioClip clip)
	{
		StartCoroutine (Remove (delay, clip));
	}

	IEnumerator Remove (float delay, AudioClip clip)
	{
		yield return new WaitForSeconds (delay);
		Singleton<AudioManager>.Instance.PlaySound (clip);
		if (type <= Type.Color8) {
			Manager ().AddBullBoomEffect (type, transform.position);
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// A shot left over at the win: after the delay it flies from the shooter to a random point in
	/// the upper half of the screen, scores G.Surplus_bull_fraction and pops.
	/// </summary>
	public IEnumerator ShooterBall (float delay)
	{
		yield return new WaitForSeconds (delay);
		float time = 0.6f;
		Vector3 to = new Vector3 (Random.Range (-G.width / 2 + G.radius, G.width / 2 - G.radius), Random.Range (0f, G.height / 2 - G.radius), transform.position.z);
		iTween.MoveTo (gameObject, iTween.Hash ("x", to.x, "y", to.y, "time", time, "easetype", iTween.EaseType.easeOutQuad));
		yield return new WaitForSeconds (time);
		BubbleManager manager = Manager ();
		manager.ChangeFraction (G.Surplus_bull_fraction);
		manager.levelScore.GetComponent<UILabel> ().text = Commondata.current_Fraction.ToString ();
		BeginRemove (0f, manager.boom0);
	}

	/// <summary>
	/// The flying shooter meets a bounce bubble (Color69..72): it leaves mirrored across the bounce
	/// pair's line (Color69 and 70 lie along 120 degrees, Color71 and 72 along 60). The incoming
	/// direction is the way it came from BubbleManager.BouncePosition.
	/// </summary>
	void OnCollisionEnter2D (Collision2D col)
	{
		Bubble other = col.gameObject.GetComponent<Bubble> ();
		if (!isShooter || other == null || other.type < Type.Color69 || other.type > Type.Color72) {
			return;
		}
		BubbleManager manager = Manager ();
		Vector3 d = transform.position - manager.BouncePosition;
		float angle = (other.type <= Type.Color70 ? 120f : 60f) * Mathf.Deg2Rad;
		Vector3 u = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0f);
		float dot = d.x * u.x + d.y * u.y;
		manager.PositionOfCollider = new Vector3 (2f * dot * u.x - d.x, 2f * dot * u.y - d.y, 0f);
		isCollision = true;
	}

	private BubbleManager Manager ()
	{
		return GameObject.Find ("Controller").GetComponent<BubbleManager> ();
	}
}
