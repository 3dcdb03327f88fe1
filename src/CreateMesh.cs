/*
 * Builds a hexagonal board of cell objects and bubbles from level data, then resolves each shot
 * that lands on it. startCreate picks the grid size (12x11 when current_game_addType is 1,
 * otherwise 250x11), empties the MoveBubbleGrid and calls LoadData. StopBubble handles each landed
 * shot. It can rotate the board, then lets special shooter types clear areas through
 * CheckShootBull, or else flood-fills a same-type chain through OnChain. It then drops bubbles no
 * longer connected to an anchor cell through OnUnlink and asks BubbleManager for the next shooter.
 * The _visited array is scratch state shared by every flood fill and is cleared at the start of
 * each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateMesh : Singleton<CreateMesh>
{
	/// <summary>
	/// Selects the animation in RemoveBubbles: UnlinkRemoval attaches a FallEffect, while
	/// ChainRemoval and OtherRemoval both take the same staggered BeginRemove path.
	/// </summary>
	public enum RemoveType
	{
		ChainRemoval,
		UnlinkRemoval,
		OtherRemoval
	}

	public GameObject boxPrefab;

	/// <summary>
	/// Cells in the order LoadData creates them; GetSquare turns row and column into an index here,
	/// so that creation order must be kept.
	/// </summary>
	public List<GameObject> squares = new List<GameObject>();

	/// <summary>
	/// Reused by LoadData for every cell position instead of allocating a new vector per cell.
	/// </summary>
	private Vector3 setPoint = new Vector3(0f, 0f, 0f);

	private Vector3 setPoint1;

	public GameObject control;

	private BubbleManager bullmanger;

	public GameObject BallOfContain;

	public Bubble checkBall;

	public MoveBubbleGrid boxGrid;

	/// <summary>
	/// Flood-fill marks sized G.moverows by G.movecols in startCreate, so any chain or unlink
	/// search before startCreate has no array to use.
	/// </summary>
	private bool[,] _visited;

	/// <summary>
	/// Copied from checkBall in StopBubble, giving the cell where the shot came to rest.
	/// </summary>
	public int stopRow;

	public int stopCol;

	private RoundedMoveLevel Round;

	public GameObject ball_parent;

	/// <summary>
	/// Objects destroyed by resetHinges; startCreate empties the list for a new board.
	/// </summary>
	public List<GameObject> hinges;

	private void Start()
	{
	}

	/// <summary>
	/// Has to run before LoadData or any flood fill, because it fetches the components and
	/// allocates _visited for the chosen grid size.
	/// </summary>
	public void startCreate()
	{
		this.boxGrid = base.GetComponent<MoveBubbleGrid>();
		this.Round = base.gameObject.GetComponent<RoundedMoveLevel>();
		this.bullmanger = this.control.GetComponent<BubbleManager>();
		if (Commondata.current_game_addType == 1)
		{
			G.moverows = 12;
			G.movecols = 11;
		}
		else
		{
			G.moverows = 250;
			G.movecols = 11;
		}
		this.hinges.Clear();
		this._visited = new bool[G.moverows, G.movecols];
		// The grid is emptied before LoadData registers the new level's bubbles.
		this.boxGrid.ResetBox();
		this.LoadData();
	}

	/// <summary>
	/// Only in the AddUnEqualStep2 mode. If any bubble comes within one radius of the left or right
	/// bound, this object's Rigidbody2D is stopped and the board is tweened one radius back inward
	/// over 2 seconds. The return after the first match means at most one tween starts per frame.
	/// </summary>
	private void Update()
	{
		if (Commondata.current_game_addType == GameType.AddUnEqualStep2)
		{
			for (int i = 0; i < G.moverows; i++)
			{
				for (int j = 0; j < G.movecols; j++)
				{
					Bubble bubble = this.boxGrid.Get(i, j);
					if (bubble != null)
					{
						if (bubble.transform.position.x > this.bullmanger._boundRect.right - G.radius)
						{
							if (base.gameObject.GetComponent<Rigidbody2D>())
							{
								Debug.Log("test " + base.gameObject.GetComponent<Rigidbody2D>().velocity);
								base.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
								// The right edge was crossed, so the target x is one radius
								// further left.
								float x = base.gameObject.transform.position.x - G.radius;
								iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
								{
									"x",
									x,
									"time",
									2f,
									"easetype",
									"easeOutQuad"
								}));
								return;
							}
						}
						else if (bubble.transform.position.x < this.bullmanger._boundRect.left + G.radius && base.gameObject.GetComponent<Rigidbody2D>())
						{
							Debug.Log("test " + base.gameObject.GetComponent<Rigidbody2D>().velocity);
							base.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
							// The left edge was crossed, so the target x is one radius further
							// right.
							float x = base.gameObject.transform.position.x + G.radius;
							iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
							{
								"x",
								x,
								"time",
								2f,
								"easetype",
								"easeOutQuad"
							}));
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs once checkBall has come to rest. The shooter reference is read by CheckShootBull and
	/// OnChain, so it is cleared only after them. OnUnlink runs after any chain removal, so bubbles
	/// orphaned by this shot fall in the same call.
	/// </summary>
	public void StopBubble()
	{
		Vector3 position = this.checkBall.transform.position;
		this.stopRow = this.checkBall.row;
		this.stopCol = this.checkBall.col;
		if (Commondata.current_game_addType == 1)
		{
			// In mode 1 the board is rotated from the shoot point's screen position and the
			// resting position.
			this.setPoint1 = Camera.main.WorldToScreenPoint(this.bullmanger.shoot_point.transform.localPosition);
			this.Round.RotateMove(this.setPoint1, position, this.bullmanger._boundRect, this.boxGrid);
		}
		// Chain matching runs only when no special shot reported a removal; a Color12 shot always
		// reports one, so it never chains.
		if (!this.CheckShootBull(new Index(this.stopRow, this.stopCol), position) && this.bullmanger._shooter != null)
		{
			this.OnChain(new Index(this.stopRow, this.stopCol));
		}
		this.OnUnlink();
		if (Commondata.current_game_addType == GameType.AddUnEqualStep2)
		{
			this.bullmanger.resetLayerBuyAdd();
		}
		// The landed shooter loses its Rigidbody2D and CircleCollider2D before the reference is
		// cleared; LoadShooterBubble then supplies the next one.
		if (this.bullmanger._shooter.GetComponent<Rigidbody2D>())
		{
			UnityEngine.Object.Destroy(this.bullmanger._shooter.GetComponent<Rigidbody2D>());
		}
		if (this.bullmanger._shooter.GetComponent<CircleCollider2D>())
		{
			UnityEngine.Object.Destroy(this.bullmanger._shooter.GetComponent<CircleCollider2D>());
		}
		this.bullmanger._shooter = null;
		this.bullmanger.LoadShooterBubble();
	}

	/// <summary>
	/// Starts removal of each live object in the list with a fixed 0.05 s delay and boom0, moving
	/// it to layer 0 first.
	/// </summary>
	private void destroy(ArrayList b)
	{
		foreach (GameObject ball in b)
		{
			if (ball)
			{
				ball.layer = 0;
				ball.GetComponent<Bubble>().BeginRemove(0.05f, this.bullmanger.boom0);
			}
		}
	}

	/// <summary>
	/// Builds cells row by row: even rows have 11 cells and odd rows 10, shifted right by one
	/// radius. A bubble is spawned on every cell whose level string is neither "-" nor empty.
	/// </summary>
	public void LoadData()
	{
		// left is the left edge, 10 radii left of the board origin. top is the top edge, which is
		// higher on the rotating board.
		float offsetX = 0f;
		float left = 0f;
		float top = 0f;
		if (Commondata.current_game_addType == 1)
		{
			left = -G.radius * 10f;
			top = Mathf.Sqrt(3f) * G.radius * 4.5f;
		}
		else
		{
			left = -G.radius * 10f;
			top = G.radius;
		}
		// The level is loaded by level_number and entry 0 of the loaded data is used.
		Singleton<LevelsMove>.Instance.LoadLevelData(Commondata.level_number);
		LevelDataMove level = Singleton<LevelsMove>.Instance.GetLevel(0);
		for (int i = 0; i < G.moverows; i++)
		{
			for (int j = 0; j < G.movecols; j++)
			{
				if (i % 2 == 0)
				{
					offsetX = 0f;
				}
				else
				{
					offsetX = G.radius;
				}
				if (i % 2 == 0)
				{
					GameObject box = UnityEngine.Object.Instantiate<GameObject>(this.boxPrefab);
					// Row spacing is sqrt(3)*r. Example: cell (1,0) sits at x = -10r + r = -9r, y
					// = top - r - 1.732r.
					this.setPoint.Set(left + (float)j * G.radius * 2f + offsetX, top - G.radius - Mathf.Sqrt(3f) * G.radius * (float)i, 0f);
					box.transform.parent = base.transform;
					box.transform.localPosition = this.setPoint;
					box.name = box.name + i + j;
					box.GetComponent<MoveMode>().boxRow = i;
					box.GetComponent<MoveMode>().boxCol = j;
					this.squares.Add(box);
				}
				else if (j != 10)
				{
					GameObject box = UnityEngine.Object.Instantiate<GameObject>(this.boxPrefab);
					this.setPoint.Set(left + (float)j * G.radius * 2f + offsetX, top - G.radius - Mathf.Sqrt(3f) * G.radius * (float)i, 0f);
					box.transform.parent = base.transform;
					box.transform.localPosition = this.setPoint;
					box.name = box.name + i + j;
					box.GetComponent<MoveMode>().boxRow = i;
					box.GetComponent<MoveMode>().boxCol = j;
					this.squares.Add(box);
				}
				// level.data has to be at least G.moverows by G.movecols, since every index in
				// that range is read.
				string cell = level.data[i, j];
				if (cell != "-" && cell != "-" && cell != string.Empty)
				{
					GameObject square = this.GetSquare(i, j);
					// The bubble takes the cell's world position, is parented under BallOfContain,
					// tagged moveball, put on layer 9, and registered in boxGrid at the same row
					// and column.
					Bubble bubble = this.bullmanger.GetOneBubbleAtPosition(square.transform.position, Bubble.CharToType(cell));
					bubble.gameObject.transform.parent = this.BallOfContain.transform;
					bubble.tag = "moveball";
					bubble.gameObject.layer = 9;
					bubble.row = i;
					bubble.col = j;
					this.boxGrid.Set(i, j, bubble);
				}
			}
		}
	}

	/// <summary>
	/// Index is row * G.cols + col minus the odd rows above, since each odd row has one cell fewer.
	/// If G.cols is 11, cell (3,0) gives 33 - 1 = 32, the count of cells in rows 0 to 2 (11 + 10 +
	/// 11).
	/// </summary>
	public GameObject GetSquare(int row, int col)
	{
		int oddRowsAbove = 0;
		for (int i = row - 1; i >= 0; i--)
		{
			if (i % 2 != 0)
			{
				oddRowsAbove++;
			}
		}
		return this.squares[row * G.cols + col - oddRowsAbove];
	}

	/// <summary>
	/// A chain of three or more (the landed bubble included) raises the combo, capped at 9.
	/// Reaching exactly 5 grants a reward from level 3 on and resets the combo to 0 before the
	/// sound is picked. So a combo going 4 to 5 plays no sound and scores with index 0. Score is
	/// destroy_fraction[combo] per bubble plus additional_reward[combo] once, so both arrays need
	/// at least 10 entries. A shorter chain resets the combo, shakes nearby bubbles and plays the
	/// stick sound.
	/// </summary>
	private void OnChain(Index index)
	{
		List<Index> chain = this.GetChain(index);
		// Null only when no shooter is set.
		if (chain == null)
		{
			return;
		}
		if (chain.Count >= 3)
		{
			if (Commondata.Combo_number < 9)
			{
				Commondata.Combo_number++;
			}
			if (Commondata.Combo_number == 5)
			{
				if (Commondata.level_number >= 3)
				{
					Commondata.Combo_RewardBull = 1;
					Singleton<GameDataManager>.Instance.setBatterNumber();
					Singleton<PushUserData>.Instance.RewardBubbles();
				}
				Commondata.Combo_number = 0;
			}
			if (Commondata.Combo_number == 3)
			{
				Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.cool);
			}
			else if (Commondata.Combo_number == 4)
			{
				Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.good);
			}
			else if (Commondata.Combo_number > 4)
			{
				Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.greate);
			}
			this.RemoveBubbles(chain, CreateMesh.RemoveType.ChainRemoval);
			for (int i = 0; i < chain.Count; i++)
			{
				this.bullmanger.ChangeFraction(G.destroy_fraction[Commondata.Combo_number]);
			}
			this.bullmanger.ChangeFraction(G.additional_reward[Commondata.Combo_number]);
			this.bullmanger.levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
		}
		else
		{
			Commondata.Combo_number = 0;
			this.BullShake(index);
			Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.stickClip);
		}
	}

	/// <summary>
	/// Mode 1 uses the rotating-board shake; every other mode uses the plain one.
	/// </summary>
	private void BullShake(Index index)
	{
		if (Commondata.current_game_addType == 1)
		{
			this.boxGrid.BullShakeRotate(index, this.bullmanger._boundRect);
		}
		else
		{
			this.boxGrid.BullShake(index, this.bullmanger._boundRect);
		}
	}

	/// <summary>
	/// Breadth-first search from startIndex across neighbours of the shooter's type; pendingIndices
	/// is used as a FIFO queue. Cells are marked when queued, so none is added twice. The start
	/// cell is always in the result, whatever it holds.
	/// </summary>
	private List<Index> GetChain(Index startIndex)
	{
		if (this.bullmanger._shooter == null)
		{
			return null;
		}
		Bubble shooter = this.bullmanger._shooter;
		Bubble.Type type = shooter.type;
		List<Index> chain = new List<Index>();
		// _visited is shared with the other searches, so earlier marks are wiped first.
		this.ClearVisitedList();
		List<Index> pendingIndices = new List<Index>();
		pendingIndices.Add(startIndex);
		this._visited[startIndex.row, startIndex.col] = true;
		while (pendingIndices.Count != 0)
		{
			Index index = pendingIndices[0];
			pendingIndices.RemoveAt(0);
			chain.Add(index);
			Index[] neighbours = Misc.GetNeighbours(index);
			foreach (Index next in neighbours)
			{
				if (this.InNewChain(next, type))
				{
					pendingIndices.Add(next);
					this._visited[next.row, next.col] = true;
				}
			}
		}
		return chain;
	}

	/// <summary>
	/// Has to precede every flood fill, since each fill treats any marked cell as already taken.
	/// </summary>
	private void ClearVisitedList()
	{
		for (int i = 0; i < G.moverows; i++)
		{
			for (int j = 0; j < G.movecols; j++)
			{
				this._visited[i, j] = false;
			}
		}
	}

	/// <summary>
	/// A cell joins when it is in bounds, unmarked and occupied, and its type matches; a type whose
	/// value is 0 never extends a chain.
	/// </summary>
	private bool InNewChain(Index next, Bubble.Type type)
	{
		if (this.IsIndexValid(next) && !this._visited[next.row, next.col] && this.boxGrid.Get(next) != null)
		{
			Bubble bubble = this.boxGrid.Get(next);
			if (type != 0 && bubble.type == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks only the rectangular bounds; column 10 on odd rows counts as valid even though no
	/// cell is created there.
	/// </summary>
	private bool IsIndexValid(Index index)
	{
		return index.row >= 0 && index.row < G.moverows && index.col >= 0 && index.col < G.movecols;
	}

	/// <summary>
	/// Works on occupied indices and skips empty ones, which includes duplicates already removed
	/// earlier in the list. A Color15 bubble, or removing (0,5) in AddUnEqualStep2 mode, also drops
	/// the whole board.
	/// </summary>
	public void RemoveBubbles(List<Index> bubbles, CreateMesh.RemoveType type)
	{
		for (int i = 0; i < bubbles.Count; i++)
		{
			Bubble bubble = this.boxGrid.Get(bubbles[i]);
			if (!(bubble == null))
			{
				if (bubble.type == Bubble.Type.Color15)
				{
					this.dropAllBox();
				}
				if (bubbles[i].row == 0 && bubbles[i].col == 5 && Commondata.current_game_addType == GameType.AddUnEqualStep2)
				{
					Debug.Log("Comman 2");
					this.dropAllBox();
					this.resetHinges();
				}
				// Falling bubbles fan out: the first leaves at 15 degrees, the last at 165, the
				// rest at random angles between 15 and 175, with speed 100 to 500. A one-bubble
				// list takes the 15 degree branch.
				if (type == CreateMesh.RemoveType.UnlinkRemoval)
				{
					FallEffect fallEffect = bubble.gameObject.AddComponent<FallEffect>();
					fallEffect.initialAngle = 0f;
					if (i == 0)
					{
						fallEffect.initialAngle = 15f;
					}
					else if (i == bubbles.Count - 1)
					{
						fallEffect.initialAngle = 165f;
					}
					else
					{
						fallEffect.initialAngle = UnityEngine.Random.Range(15f, 175f);
					}
					fallEffect.initialVelocity = UnityEngine.Random.Range(100f, 500f);
				}
				else if (type == CreateMesh.RemoveType.ChainRemoval)
				{
					if (bubbles.Count <= 4)
					{
						bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom0);
					}
					else if (bubbles.Count <= 6)
					{
						bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom1);
					}
					else if (bubbles.Count <= 8)
					{
						bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom2);
					}
					else
					{
						bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom3);
					}
				}
				else if (bubbles.Count <= 4)
				{
					bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom0);
				}
				else if (bubbles.Count <= 6)
				{
					bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom1);
				}
				else if (bubbles.Count <= 8)
				{
					bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom2);
				}
				else
				{
					bubble.BeginRemove(1f * (float)i * 0.05f, this.bullmanger.boom3);
				}
				// Removed from boxGrid right after its animation starts, so later lookups in this
				// pass see the cell as empty.
				this.boxGrid.Remove(bubbles[i]);
			}
		}
	}

	/// <summary>
	/// Collects every occupied index first, then gives each bubble a boom effect, a FallEffect and
	/// bull_fraction points. Cells are left in boxGrid, and the loop stops at the first index
	/// already empty.
	/// </summary>
	public void dropAllBox()
	{
		List<Index> list = new List<Index>();
		for (int i = 0; i < G.moverows; i++)
		{
			for (int j = 0; j < G.movecols; j++)
			{
				Bubble bubble = this.boxGrid.Get(new Index(i, j));
				if (bubble != null)
				{
					list.Add(new Index(i, j));
				}
			}
		}
		for (int k = 0; k < list.Count; k++)
		{
			Bubble bubble2 = this.boxGrid.Get(list[k]);
			if (bubble2 == null)
			{
				return;
			}
			this.bullmanger.AddBullBoomEffect(bubble2.type, bubble2.transform.position);
			bubble2.gameObject.AddComponent<FallEffect>();
			this.bullmanger.ChangeFraction(G.bull_fraction);
			this.bullmanger.levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
		}
	}

	/// <summary>
	/// Destroyed hinges stay in the list; Unity's null check on destroyed objects skips them on
	/// later calls. Gravity on this object's body is then set to zero.
	/// </summary>
	public void resetHinges()
	{
		foreach (GameObject hinge in this.hinges)
		{
			if (hinge)
			{
				UnityEngine.Object.Destroy(hinge);
			}
		}
		Rigidbody2D body = base.gameObject.GetComponent<Rigidbody2D>();
		if (body)
		{
			body.gravityScale = 0f;
		}
	}

	/// <summary>
	/// Mode 1 anchors the search at (4,5) and other modes at (0,5). Each dropped bubble scores
	/// drops_fraction[combo], and the label is refreshed each time.
	/// </summary>
	public void OnUnlink()
	{
		List<Index> list;
		if (Commondata.current_game_addType == 1)
		{
			list = this.GetUnlinkedRotate();
		}
		else
		{
			list = this.GetUnlinked();
		}
		this.RemoveBubbles(list, CreateMesh.RemoveType.UnlinkRemoval);
		for (int i = 0; i < list.Count; i++)
		{
			this.bullmanger.ChangeFraction(G.drops_fraction[Commondata.Combo_number]);
			this.bullmanger.levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
		}
	}

	/// <summary>
	/// Removes and destroys bubbles in the first and last columns, in row 3, and in the
	/// second-to-last column of odd rows.
	/// </summary>
	private void CheckOutOfRange()
	{
		for (int i = 0; i < G.moverows; i++)
		{
			for (int j = 0; j < G.movecols; j++)
			{
				if (j == 0 || i == 3 || j == G.movecols - 1)
				{
					Bubble bubble = this.boxGrid.Get(new Index(i, j));
					if (bubble)
					{
						this.boxGrid.Remove(new Index(i, j));
						UnityEngine.Object.Destroy(bubble.gameObject);
					}
				}
				if (i % 2 != 0 && j == G.movecols - 2)
				{
					Bubble bubble2 = this.boxGrid.Get(new Index(i, j));
					if (bubble2)
					{
						this.boxGrid.Remove(new Index(i, j));
						UnityEngine.Object.Destroy(bubble2.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Flood-fills from (0,5) across occupied neighbours of any type, then returns every occupied
	/// cell the fill did not reach. The start cell is marked even when empty and its neighbours are
	/// still explored. If it is empty and has no occupied neighbours, every bubble is returned.
	/// </summary>
	private List<Index> GetUnlinked()
	{
		List<Index> connected = new List<Index>();
		this.ClearVisitedList();
		connected.Add(new Index(0, 5));
		this._visited[0, 5] = true;
		while (connected.Count != 0)
		{
			Index index = connected[0];
			connected.RemoveAt(0);
			Index[] neighbours = Misc.GetNeighbours(index);
			foreach (Index next in neighbours)
			{
				if (this.IsIndexValid(next) && !this._visited[next.row, next.col] && this.boxGrid.Get(next) != null)
				{
					connected.Add(next);
					this._visited[next.row, next.col] = true;
				}
			}
		}
		List<Index> unlinked = new List<Index>();
		for (int j = 0; j < G.moverows; j++)
		{
			for (int k = 0; k < G.movecols; k++)
			{
				if (this.boxGrid.Get(j, k) != null && !this._visited[j, k])
				{
					unlinked.Add(new Index(j, k));
				}
			}
		}
		return unlinked;
	}

	/// <summary>
	/// Same search as GetUnlinked, but anchored at (4,5).
	/// </summary>
	public List<Index> GetUnlinkedRotate()
	{
		List<Index> connected = new List<Index>();
		this.ClearVisitedList();
		connected.Add(new Index(4, 5));
		this._visited[4, 5] = true;
		while (connected.Count != 0)
		{
			Index index = connected[0];
			connected.RemoveAt(0);
			Index[] neighbours = Misc.GetNeighbours(index);
			foreach (Index next in neighbours)
			{
				if (this.IsIndexValid(next) && !this._visited[next.row, next.col] && this.boxGrid.Get(next) != null)
				{
					connected.Add(next);
					this._visited[next.row, next.col] = true;
				}
			}
		}
		List<Index> unlinked = new List<Index>();
		for (int j = 0; j < G.moverows; j++)
		{
			for (int k = 0; k < G.movecols; k++)
			{
				if (this.boxGrid.Get(j, k) != null && !this._visited[j, k])
				{
					unlinked.Add(new Index(j, k));
				}
			}
		}
		return unlinked;
	}

	/// <summary>
	/// The shooter type picks the effect: Color11 clears a column band, Color12 clears matching
	/// chains around it, Color13 blasts a radius, Color14 clears the row. Any other type returns
	/// false so normal chain matching runs. pos is not read.
	/// </summary>
	private bool CheckShootBull(Index index, Vector3 pos)
	{
		bool result = false;
		if (this.bullmanger._shooter == null)
		{
			return result;
		}
		switch (this.bullmanger._shooter.type)
		{
		case Bubble.Type.Color11:
		{
			List<Index> clearobstacles = this.GetClearobstacles(index);
			Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.boom_clean);
			this.RemoveBubbles(clearobstacles, CreateMesh.RemoveType.OtherRemoval);
			if (clearobstacles.Count > 0)
			{
				result = true;
			}
			break;
		}
		case Bubble.Type.Color12:
			this.GetWithball(index);
			Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.boom_color);
			result = true;
			break;
		case Bubble.Type.Color13:
		{
			List<Index> doubleRange = this.GetDoubleRange(index);
			// Under RoundedFlags a landing at (4,5) is not added. GetDoubleRange already returns
			// the landing cell when it is occupied, so it can appear twice; RemoveBubbles skips
			// the second copy once the cell is empty.
			if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && (index.row != 4 || index.col != 5)))
			{
				doubleRange.Add(index);
			}
			Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.boom_blast);
			this.RemoveBubbles(doubleRange, CreateMesh.RemoveType.OtherRemoval);
			if (doubleRange.Count > 0)
			{
				result = true;
			}
			break;
		}
		case Bubble.Type.Color14:
		{
			List<Index> horizontal = this.Gethorizontal(index);
			Singleton<AudioManager>.Instance.PlaySound(this.bullmanger.boom_transverse);
			this.RemoveBubbles(horizontal, CreateMesh.RemoveType.OtherRemoval);
			if (horizontal.Count > 0)
			{
				result = true;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Walks from the landing row up to 9 rows higher, stopping at row 0, and keeps non-Color53
	/// bubbles in a column band whose offset follows hex row parity. From (4,3), rows 4, 2 and 0
	/// give column 3, and rows 3 and 1 give columns 3 and 2.
	/// </summary>
	private List<Index> GetClearobstacles(Index startIndex)
	{
		List<Index> list = new List<Index>();
		if (startIndex.row % 2 == 0)
		{
			for (int i = startIndex.row; i >= startIndex.row - 9; i--)
			{
				if (i < 0)
				{
					break;
				}
				if (i % 2 == 0)
				{
					if (startIndex.col < 11)
					{
						Bubble bubble = this.boxGrid.Get(new Index(i, startIndex.col));
						if (bubble != null && bubble.type != Bubble.Type.Color53)
						{
							list.Add(new Index(i, startIndex.col));
						}
					}
				}
				else
				{
					if (startIndex.col < 11)
					{
						Bubble bubble2 = this.boxGrid.Get(new Index(i, startIndex.col));
						if (bubble2 != null && bubble2.type != Bubble.Type.Color53)
						{
							list.Add(new Index(i, startIndex.col));
						}
					}
					if (startIndex.col - 1 >= 0 && startIndex.col - 1 < 11)
					{
						Bubble bubble3 = this.boxGrid.Get(new Index(i, startIndex.col - 1));
						if (bubble3 != null && bubble3.type != Bubble.Type.Color53)
						{
							list.Add(new Index(i, startIndex.col - 1));
						}
					}
				}
			}
		}
		else
		{
			for (int j = startIndex.row; j >= startIndex.row - 9; j--)
			{
				if (j < 0)
				{
					break;
				}
				if (j % 2 == 0)
				{
					if (startIndex.col < 10)
					{
						Bubble bubble4 = this.boxGrid.Get(new Index(j, startIndex.col));
						if (bubble4 != null && bubble4.type != Bubble.Type.Color53)
						{
							list.Add(new Index(j, startIndex.col));
						}
					}
					if (startIndex.col + 1 < 11)
					{
						Bubble bubble5 = this.boxGrid.Get(new Index(j, startIndex.col + 1));
						if (bubble5 != null && bubble5.type != Bubble.Type.Color53)
						{
							list.Add(new Index(j, startIndex.col + 1));
						}
					}
				}
				else if (startIndex.col < 11)
				{
					Bubble bubble6 = this.boxGrid.Get(new Index(j, startIndex.col));
					if (bubble6 != null && bubble6.type != Bubble.Type.Color53)
					{
						list.Add(new Index(j, startIndex.col));
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// For each occupied neighbour not of type Color55, Color56 or Color57, that neighbour's
	/// same-type chain is found and removed, then the landing cell itself is removed. Once one
	/// chain is removed, other neighbours in it are empty and are skipped.
	/// </summary>
	private void GetWithball(Index startIndex)
	{
		List<Index> range = this.GetRange(startIndex);
		for (int i = 0; i < range.Count; i++)
		{
			if (!(this.boxGrid.Get(range[i]) == null) && this.boxGrid.Get(range[i]).type != Bubble.Type.Color55 && this.boxGrid.Get(range[i]).type != Bubble.Type.Color56 && this.boxGrid.Get(range[i]).type != Bubble.Type.Color57)
			{
				List<Index> withChain = this.GetWithChain(range[i]);
				if (withChain != null)
				{
					this.RemoveBubbles(withChain, CreateMesh.RemoveType.OtherRemoval);
				}
			}
		}
		List<Index> list = new List<Index>();
		list.Add(startIndex);
		this.RemoveBubbles(list, CreateMesh.RemoveType.OtherRemoval);
	}

	/// <summary>
	/// Collects up to six hex neighbours: same row left and right, plus above and below. The
	/// diagonal column is col - 1 on even rows and col + 1 on odd rows. Under RoundedFlags, Color53
	/// bubbles are left out.
	/// </summary>
	private List<Index> GetRange(Index startIndex)
	{
		List<Index> list = new List<Index>();
		if (startIndex.col - 1 >= 0)
		{
			Bubble bubble = this.boxGrid.Get(new Index(startIndex.row, startIndex.col - 1));
			if (bubble != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble.type != Bubble.Type.Color53)))
			{
				list.Add(new Index(startIndex.row, startIndex.col - 1));
			}
		}
		if (startIndex.col + 1 < G.movecols)
		{
			Bubble bubble2 = this.boxGrid.Get(new Index(startIndex.row, startIndex.col + 1));
			if (bubble2 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble2.type != Bubble.Type.Color53)))
			{
				list.Add(new Index(startIndex.row, startIndex.col + 1));
			}
		}
		if (startIndex.row % 2 == 0)
		{
			if (startIndex.col - 1 >= 0)
			{
				Bubble bubble3 = this.boxGrid.Get(new Index(startIndex.row + 1, startIndex.col - 1));
				if (bubble3 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble3.type != Bubble.Type.Color53)))
				{
					list.Add(new Index(startIndex.row + 1, startIndex.col - 1));
				}
			}
		}
		else if (startIndex.col + 1 < G.movecols)
		{
			Bubble bubble4 = this.boxGrid.Get(new Index(startIndex.row + 1, startIndex.col + 1));
			if (bubble4 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble4.type != Bubble.Type.Color53)))
			{
				list.Add(new Index(startIndex.row + 1, startIndex.col + 1));
			}
		}
		Bubble bubble5 = this.boxGrid.Get(new Index(startIndex.row + 1, startIndex.col));
		if (bubble5 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble5.type != Bubble.Type.Color53)))
		{
			list.Add(new Index(startIndex.row + 1, startIndex.col));
		}
		if (startIndex.row % 2 == 0)
		{
			if (startIndex.col - 1 >= 0 && startIndex.row - 1 >= 0)
			{
				Bubble bubble6 = this.boxGrid.Get(new Index(startIndex.row - 1, startIndex.col - 1));
				if (bubble6 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble6.type != Bubble.Type.Color53)))
				{
					list.Add(new Index(startIndex.row - 1, startIndex.col - 1));
				}
			}
		}
		else if (startIndex.col + 1 < G.movecols && startIndex.row - 1 >= 0)
		{
			Bubble bubble7 = this.boxGrid.Get(new Index(startIndex.row - 1, startIndex.col + 1));
			if (bubble7 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble7.type != Bubble.Type.Color53)))
			{
				list.Add(new Index(startIndex.row - 1, startIndex.col + 1));
			}
		}
		if (startIndex.row - 1 >= 0)
		{
			Bubble bubble8 = this.boxGrid.Get(new Index(startIndex.row - 1, startIndex.col));
			if (bubble8 != null && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble8.type != Bubble.Type.Color53)))
			{
				list.Add(new Index(startIndex.row - 1, startIndex.col));
			}
		}
		return list;
	}

	/// <summary>
	/// Same breadth-first fill as GetChain, but the matching type comes from the bubble at
	/// startIndex; null when that cell is empty.
	/// </summary>
	private List<Index> GetWithChain(Index startIndex)
	{
		Bubble bubble = this.boxGrid.Get(startIndex);
		if (bubble == null)
		{
			return null;
		}
		Bubble.Type type = bubble.type;
		List<Index> chain = new List<Index>();
		this.ClearVisitedList();
		List<Index> pendingIndices = new List<Index>();
		pendingIndices.Add(startIndex);
		this._visited[startIndex.row, startIndex.col] = true;
		while (pendingIndices.Count != 0)
		{
			Index index = pendingIndices[0];
			pendingIndices.RemoveAt(0);
			chain.Add(index);
			Index[] neighbours = Misc.GetNeighbours(index);
			foreach (Index next in neighbours)
			{
				if (this.InNewChain(next, type))
				{
					pendingIndices.Add(next);
					this._visited[next.row, next.col] = true;
				}
			}
		}
		return chain;
	}

	/// <summary>
	/// Scans rows within two of the landing row (11 cells on even rows, 10 on odd) and keeps
	/// bubbles within 4 radii of the landing bubble, which must exist. Two rows up in the same
	/// column is about 3.46 radii away and kept; three cells across is 6 radii and dropped.
	/// </summary>
	private List<Index> GetDoubleRange(Index startIndex)
	{
		List<Index> list = new List<Index>();
		Bubble bubble = this.boxGrid.Get(startIndex);
		for (int i = startIndex.row - 2; i <= startIndex.row + 2; i++)
		{
			if (i >= 0 && i < G.moverows)
			{
				int rowLength = 0;
				if (i % 2 == 0)
				{
					rowLength = 11;
				}
				else
				{
					rowLength = 10;
				}
				for (int j = 0; j < rowLength; j++)
				{
					Bubble bubble2 = this.boxGrid.Get(new Index(i, j));
					if (bubble2 != null && this.IsDoubleRangeCloseEnough(bubble2.gameObject.transform.position, bubble.gameObject.transform.position) && (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubble2.type != Bubble.Type.Color53)))
					{
						list.Add(new Index(i, j));
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Squared distance against (4r)^2, ignoring z, so no square root is needed.
	/// </summary>
	private bool IsDoubleRangeCloseEnough(Vector3 pos1, Vector3 pos2)
	{
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		return dx * dx + dy * dy <= 4f * G.radius * (4f * G.radius);
	}

	private List<Index> Gethorizontal(Index startIndex)
	{
		List<Index> list = new List<Index>();
		for (int i = 0; i < G.movecols; i++)
		{
			Bubble bubble = this.boxGrid.Get(new Index(startIndex.row, i));
			if (bubble != null && bubble.type != Bubble.Type.Color53)
			{
				list.Add(new Index(startIndex.row, i));
			}
		}
		return list;
	}

	/// <summary>
	/// Reads BubbleManager's own grid, not boxGrid. It scans from MaxRow down through 12 rows above
	/// it, clamped at 0, and stops at the first bubble within 2 * radius * epsilon. With epsilon
	/// 0.9 the limit is 1.8 radii.
	/// </summary>
	public bool IsCollidingOthers(Vector3 shooterPosition, float epsilon)
	{
		int minRow = (this.bullmanger._grid.MaxRow - 12 >= 0) ? (this.bullmanger._grid.MaxRow - 12) : 0;
		int maxRow = this.bullmanger._grid.MaxRow;
		for (int i = maxRow; i >= minRow; i--)
		{
			for (int j = 0; j < G.cols; j++)
			{
				Bubble bubble = this.bullmanger._grid.Get(i, j);
				if (bubble != null)
				{
					Vector3 position = bubble.transform.position;
					if (this.IsCloseEnough(shooterPosition, position, epsilon))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private bool IsCloseEnough(Vector3 pos1, Vector3 pos2, float collisionEpsilon)
	{
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		return dx * dx + dy * dy <= 2f * G.radius * collisionEpsilon * (2f * G.radius * collisionEpsilon);
	}

	/// <summary>
	/// Only logs, in AddUnEqualStep2 mode, when row 0 has no bubble.
	/// </summary>
	private void checkTop()
	{
		bool topHasBubble = false;
		if (Commondata.current_game_addType == GameType.AddUnEqualStep2)
		{
			for (int i = 0; i < G.movecols; i++)
			{
				Bubble bubble = this.boxGrid.Get(new Index(0, i));
				if (bubble != null)
				{
					topHasBubble = true;
					break;
				}
			}
			if (!topHasBubble)
			{
				UnityEngine.Debug.Log("Top is clean");
			}
		}
	}

	/// <summary>
	/// Returns the highest row index marked by the most recent flood fill, or 0 if none is marked;
	/// after StopBubble that fill is OnUnlink's.
	/// </summary>
	public int GetMax_boxCross()
	{
		int deepestRow = 0;
		for (int i = 0; i < G.moverows; i++)
		{
			for (int j = 0; j < G.movecols; j++)
			{
				if (this._visited[i, j] && deepestRow < i)
				{
					deepestRow = i;
				}
			}
		}
		return deepestRow;
	}
}
