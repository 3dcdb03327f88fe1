/*
 * Loads a level into the hex bubble grid, sets the theme and music, turns touches into aiming,
 * fires the shooter bubble and moves it until it parks. LoadNextLevel builds the board rectangle
 * and the bubbles. For RoundedFlags levels it also builds the square meshes that GetSquare later
 * indexes. Update runs the win/lose check and passes touches to UpdateTouch, which drives the aim
 * callbacks and hide until StartFire sets _fired and _firedJudge. The UpdateMove coroutine then
 * steps the shooter with IsFinalParkingIndex. It either parks the shooter in _grid through
 * ParkBubble or, when a collision check has set AddCollider, snaps it into the CreateMesh box
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public partial class BubbleManager : MonoBehaviour {
	/// <summary>
	/// Updates the dotted aim line. Points above the last recorded line position
	/// (linearray_position[current_line_point - 1]) are shrunk to zero scale. A point that lies
	/// within one radius of the left or right board edge marks the wall hit. There it starts a
	/// one-shot middle and end animation in the shooter's colour and is itself hidden. Points away
	/// from the walls are restored to full scale.
	/// </summary>
	private void hide() {
		for (int i = 0; i < linepoint_number; i++) {
			// Only the first point is ever checked with current_line_point <= 0, because the
			// return on the next branch leaves the whole method.
			if (current_line_point > 0) {
				if (linearray [i].transform.position.y > linearray_position [current_line_point - 1].y) {
					SetPoint.Set (0f, 0f, 0f);
					linearray [i].transform.localScale = SetPoint;
					continue;
				}
			}
			if (current_line_point <= 0) {
				return;
			}
			// The wall test uses the bubble radius as a margin: with _boundRect.right of 5 and
			// G.radius of 0.5, any point with x above 4.5 counts as a hit.
			if (linearray [i].transform.position.x > _boundRect.right - G.radius || linearray [i].transform.position.x < _boundRect.left + G.radius) {
				SetPoint.Set (1f, 1f, 1f);
				linearray_end [i].gameObject.transform.localScale = SetPoint;
				if (linearray_end [i].transform.position.y > linearray_position [current_line_point - 1].y) {
					SetPoint.Set (0f, 0f, 0f);
					linearray_end [i].gameObject.transform.localScale = SetPoint;
				}
				// The two flags make the wall animation start once per contact. They stay set
				// until the point leaves the wall zone and the else branch clears them, so
				// repeated frames at the wall don't restart the tweens.
				if (!linearray_middle_bool [i] && !linearray_end_bool [i]) {
					qiuqiusprite qiuqiul = linearray_middle [i].GetComponent<qiuqiusprite> ();
					qiuqiul.ChangegameSprite (_shooter.type);
					linearray_middle_bool [i] = true;
					linearray_middle [i].transform.position = linearray [i].transform.position;
					linearray_middle [i].gameObject.SetActive (true);
					qiuqiusprite qiuqiut = linearray_end [i].GetComponent<qiuqiusprite> ();
					qiuqiut.ChangegameSprite (_shooter.type);
					linearray_end_bool [i] = true;
					linearray_end [i].transform.position = linearray [i].transform.position;
					linearray_end [i].gameObject.SetActive (true);
					Hashtable iTop = new Hashtable ();
					Hashtable iTop2 = new Hashtable ();
					float x;
					float y;
					float x2;
					float y2;
					// isRight mirrors the offsets. The middle sprite moves by xPoint and the end
					// sprite by x1Point, away from the side of the wall being hit, and both rise
					// by their y offsets.
					if (isRight) {
						x = linearray [i].transform.localPosition.x - xPoint;
						y = linearray [i].transform.localPosition.y + yPoint;
						x2 = linearray [i].transform.localPosition.x - x1Point;
						y2 = linearray [i].transform.localPosition.y + y1Point;
					} else {
						x = linearray [i].transform.localPosition.x + xPoint;
						y = linearray [i].transform.localPosition.y + yPoint;
						x2 = linearray [i].transform.localPosition.x + x1Point;
						y2 = linearray [i].transform.localPosition.y + y1Point;
					}
					iTop.Add ("x", x);
					iTop.Add ("y", y);
					iTop.Add ("time", 0.3f);
					iTop.Add ("easetype", iTween.EaseType.linear);
					iTop.Add ("loopType", iTween.LoopType.none);
					iTop.Add ("islocal", true);
					// completelineMiddle and completelineEnd are called by name on this object
					// with the point index i when the 0.3 s tweens finish.
					iTop.Add ("oncomplete", "completelineMiddle");
					iTop.Add ("oncompleteparams", i);
					iTop.Add ("oncompletetarget", base.gameObject);
					iTween.MoveTo (linearray_middle [i].gameObject, iTop);
					// The end sprite follows a two-point path: first to the middle sprite's
					// target, then on to (x2, y2).
					Vector3[] path = new Vector3[2];
					SetPoint.Set (x, y, 0f);
					path [0] = SetPoint;
					SetPoint.Set (x2, y2, 0f);
					path [1] = SetPoint;
					iTop2.Add ("path", path);
					iTop2.Add ("time", 0.3f);
					iTop2.Add ("easetype", iTween.EaseType.linear);
					iTop2.Add ("loopType", iTween.LoopType.none);
					iTop2.Add ("islocal", true);
					iTop2.Add ("movetopath", false);
					iTop2.Add ("oncomplete", "completelineEnd");
					iTop2.Add ("oncompleteparams", i);
					iTop2.Add ("oncompletetarget", base.gameObject);
					iTween.MoveTo (linearray_end [i].gameObject, iTop2);
					// Only one wall animation may run at a time, so the middle and end sprites of
					// every other index are hidden and their tweens stopped.
					for (int j = 0; j < linepoint_number; j++) {
						if (j != i) {
							linearray_middle [j].gameObject.SetActive (false);
							linearray_end [j].gameObject.SetActive (false);
							iTween.Stop (linearray_end [j]);
							iTween.Stop (linearray_middle [j]);
						}
					}
				}
				SetPoint.Set (0f, 0f, 0f);
				linearray [i].transform.localScale = SetPoint;
			} else {
				if (current_line_point <= 0) {
					continue;
				}
				SetPoint.Set (1f, 1f, 1f);
				linearray [i].transform.localScale = SetPoint;
				linearray_middle_bool [i] = false;
				linearray_end_bool [i] = false;
			}
		}
	}

	/// <summary>
	/// Prepares one marker per column. The first call instantiates G.cols copies of
	/// SavaAnimation_dogbone under ball_parent. Later calls reuse the list and only hide the first
	/// G.cols entries, so a non-empty list must already hold at least G.cols markers.
	/// </summary>
	private void initTopNum() {
		if (top_markers.Count > 0) {
			for (int i = 0; i < G.cols; i++) {
				top_markers [i].SetActive (false);
			}
		} else {
			for (int j = 0; j < G.cols; j++) {
				GameObject marker = UnityEngine.Object.Instantiate (SavaAnimation_dogbone);
				marker.transform.parent = ball_parent.transform;
				top_markers.Add (marker);
				marker.SetActive (false);
			}
		}
	}

	public void playBgAndMusic() {
		// theme is 1..5 and selects the scenery effect and the background sprite. A
		// level outside every range keeps theme 1 and starts no music.
		int theme = 1;
		if (Commondata.level_number >= 1 && Commondata.level_number <= 11) {
			theme = 1;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip1, 1f);
		} else if (Commondata.level_number >= 12 && Commondata.level_number <= 30) {
			theme = 3;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip3, 1f);
		} else if (Commondata.level_number >= 31 && Commondata.level_number <= 40) {
			theme = 2;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip2, 1f);
		} else if (Commondata.level_number >= 41 && Commondata.level_number <= 50) {
			theme = 5;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip5, 1f);
		} else if (Commondata.level_number >= 51 && Commondata.level_number <= 70) {
			theme = 4;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip4, 1f);
		} else if (Commondata.level_number >= 71 && Commondata.level_number <= 90) {
			theme = 2;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip2, 1f);
		} else if (Commondata.level_number >= 91 && Commondata.level_number <= 101) {
			theme = 3;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip3, 1f);
		} else if (Commondata.level_number >= 102 && Commondata.level_number <= 120) {
			theme = 1;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip1, 1f);
		} else if (Commondata.level_number >= 121 && Commondata.level_number <= 135) {
			theme = 1;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip1, 1f);
		} else if (Commondata.level_number >= 136 && Commondata.level_number <= 150) {
			theme = 5;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip5, 1f);
		} else if (Commondata.level_number >= 151 && Commondata.level_number <= 170) {
			theme = 4;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip4, 1f);
		} else if (Commondata.level_number >= 171 && Commondata.level_number <= 202) {
			theme = 2;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip2, 1f);
		} else if (Commondata.level_number >= 203 && Commondata.level_number <= 213) {
			theme = 1;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip1, 1f);
		} else if (Commondata.level_number >= 214 && Commondata.level_number <= 223) {
			theme = 3;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip3, 1f);
		} else if (Commondata.level_number >= 224 && Commondata.level_number <= 233) {
			theme = 4;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip4, 1f);
		} else if (Commondata.level_number >= 234 && Commondata.level_number <= 245) {
			theme = 2;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip2, 1f);
		} else if (Commondata.level_number >= 246 && Commondata.level_number <= 255) {
			theme = 3;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip3, 1f);
		} else if (Commondata.level_number >= 256 && Commondata.level_number <= 260) {
			theme = 1;
			Singleton<AudioManager>.Instance.PlayMusic (gamebgclip1, 1f);
		}
		// Themes 2 and 4 get snow and volcano effects, and every other theme gets the cloud
		// effect. For example, level 45 falls in 41..50, which gives theme 5, gamebgclip5, the
		// cloud effect, no tree and background sprite index 4.
		if (theme == 2) {
			effect_snow.SetActive (true);
		} else if (theme == 4) {
			effect_huoshan.SetActive (true);
		} else {
			effect_cloud.SetActive (true);
		}
		if (theme == 1 || theme == 2) {
			CharistmasTree.SetActive (true);
		}
		SpriteRenderer spriteRenderer = game_bg.GetComponent<SpriteRenderer> ();
		// game_bg_sprite is indexed by theme - 1, so it needs at least five entries.
		spriteRenderer.sprite = game_bg_sprite [theme - 1];
	}

	/// <summary>
	/// Rebuilds the board for Commondata.level_number. Leftover shooter and next bubbles are
	/// destroyed first, then the level data is loaded and read from index 0. Afterwards the bound
	/// rectangle, the target panel and each grid cell are set up. Last, the flags other systems
	/// poll, such as LevelLoaded and top_target_show, are raised.
	/// </summary>
	public void LoadNextLevel() {
		initData ();
		if (_next != null) {
			UnityEngine.Object.Destroy (_next.gameObject);
			_next = null;
		}
		if (_shooter != null) {
			UnityEngine.Object.Destroy (_shooter.gameObject);
			_shooter = null;
		}
		monster_54.SetActive (false);
		Singleton<Levels>.Instance.LoadLevelData (Commondata.level_number);
		LevelData level = Singleton<Levels>.Instance.GetLevel (0);
		// The board is centred on the origin. Columns are two radii wide, and hex rows sit
		// sqrt(3)*radius apart, plus one radius above and below. With 11 columns, 12 rows and
		// radius 0.5, that gives width 11 and height about 0.866*11 + 1 ≈ 10.53.
		float boardWidth = G.cols * G.radius * 2f;
		float boardHeight = Mathf.Sqrt (3f) * (G.rows - 1) * G.radius + 2f * G.radius;
		_boundRect = new LBRect (0f - boardWidth / 2f, 0f - boardHeight / 2f, boardWidth, boardHeight);
		compressor.transform.position = new Vector3 (0f, _boundRect.top, -1f);
		if (Commondata.current_game_type != GameType.RoundedFlags) {
			ball_parent.transform.position = new Vector3 (ball_parent.transform.position.x, _boundRect.top, ball_parent.transform.position.z);
		}
		GameTargetPanel.SetActive (true);
		isGuide = true;
		_visited = new bool[G.rows, G.cols];
		// Exactly one of the five target panels is shown for the current game type, and none for
		// any other type.
		if (Commondata.current_game_type == GameType.Ordinary) {
			traget1.SetActive (true);
			traget2.SetActive (false);
			traget3.SetActive (false);
			traget4.SetActive (false);
			traget5.SetActive (false);
		} else if (Commondata.current_game_type == GameType.CollectChesses) {
			traget1.SetActive (false);
			traget2.SetActive (true);
			traget3.SetActive (false);
			traget4.SetActive (false);
			traget5.SetActive (false);
		} else if (Commondata.current_game_type == GameType.SaveMonster) {
			traget1.SetActive (false);
			traget2.SetActive (false);
			traget3.SetActive (true);
			traget4.SetActive (false);
			traget5.SetActive (false);
		} else if (Commondata.current_game_type == GameType.RoundedFlags) {
			traget1.SetActive (false);
			traget2.SetActive (false);
			traget3.SetActive (false);
			traget4.SetActive (true);
			traget5.SetActive (false);
		} else if (Commondata.current_game_type == GameType.BottonChance) {
			traget1.SetActive (false);
			traget2.SetActive (false);
			traget3.SetActive (false);
			traget4.SetActive (false);
			traget5.SetActive (true);
		} else {
			traget1.SetActive (false);
			traget2.SetActive (false);
			traget3.SetActive (false);
			traget4.SetActive (false);
			traget5.SetActive (false);
		}
		// RoundedFlags levels place bubbles under the "-Ball" object and build square meshes under
		// "-Meshes". ball_is_move is set so that UpdateTouch accepts aiming touches.
		if (Commondata.current_game_type == GameType.RoundedFlags) {
			Meshes = GameObject.Find ("-Ball");
			_Meshes = GameObject.Find ("-Meshes");
			ball_is_move = true;
		}
		boardWidth = G.cols * G.radius * 2f;
		boardHeight = Mathf.Sqrt (3f) * (G.rows - 1) * G.radius + 2f * G.radius;
		// For RoundedFlags the rectangle's bottom is raised by four radii, which moves every cell
		// position computed from it.
		if (Commondata.current_game_type == GameType.RoundedFlags) {
			_boundRect = new LBRect (0f - boardWidth / 2f, 0f - boardHeight / 2f + 4f * G.radius, boardWidth, boardHeight);
		} else {
			_boundRect = new LBRect (0f - boardWidth / 2f, 0f - boardHeight / 2f, boardWidth, boardHeight);
		}
		compressor.transform.position = new Vector3 (0f, _boundRect.top, -1f);
		if (Commondata.current_game_type == GameType.RoundedFlags) {
			_Meshes.transform.position = Misc.IndexToPosition (_boundRect, new Index (4, 5), -1f);
		}
		Target_quantity = Commondata.current_target_quantity;
		_grid.Reset ();
		if (Commondata.current_game_type == GameType.RoundedFlags) {
			ResetSquare ();
		}
		int bubbleCount = 0;
		if (level != null) {
			for (int i = 0; i < G.rows; i++) {
				for (int j = 0; j < G.cols; j++) {
					// Every cell of an even row gets a square, but odd rows skip column 10.
					// GetSquare relies on this layout to turn a row and column into a list index.
					if (Commondata.current_game_type == GameType.RoundedFlags) {
						Vector3 cellPosition = Misc.IndexToPosition (_boundRect, new Index (i, j), -1f);
						if (i % 2 == 0) {
							GameObject square = UnityEngine.Object.Instantiate (thePrefab);
							square.transform.position = cellPosition;
							square.transform.parent = _Meshes.transform;
							GameObject[] meshes = GameObject.FindGameObjectsWithTag ("Mesh");
							square.name += meshes.Length;
							squares.Add (square);
						} else if (j != 10) {
							GameObject square = UnityEngine.Object.Instantiate (thePrefab);
							square.transform.position = cellPosition;
							square.transform.parent = _Meshes.transform;
							GameObject[] meshes = GameObject.FindGameObjectsWithTag ("Mesh");
							square.name += meshes.Length;
							squares.Add (square);
						}
					}
					string cell = level.data [i, j];
					// "-" and an empty string mark empty cells. Every other cell produces a bubble
					// of the type given by Bubble.CharToType.
					if (cell != "-" && cell != "-" && cell != string.Empty) {
						Vector3 position;
						if (Commondata.current_game_type == GameType.RoundedFlags) {
							position = Misc.IndexToPosition (_boundRect, new Index (i, j), -1f);
						} else {
							position = Misc.IndexToPosition (_boundRect, new Index (i, j), -1f);
						}
						Bubble oneBubbleAtPosition = GetOneBubbleAtPosition (position, Bubble.CharToType (cell));
						// When the level has an add type, cells must hold integer text, because
						// int.Parse throws FormatException otherwise. A cell equal to moveEditType
						// marks where CreateParent is placed. Its temporary bubble is destroyed
						// and neither stored nor counted.
						if (Commondata.current_game_addType > 0 && int.Parse (cell) == moveEditType) {
							CreateParent.gameObject.transform.position = oneBubbleAtPosition.transform.position;
							CreateParent.gameObject.transform.parent = ball_parent.transform;
							UnityEngine.Object.Destroy (oneBubbleAtPosition.gameObject);
						} else {
							// In AddUnEqualStep2 levels, bubbles of types Color81 to Color88 are
							// counted in hingeNumber and get a hinge attached one second later by
							// setCreater.
							if (Commondata.current_game_addType == GameType.AddUnEqualStep2 && oneBubbleAtPosition.type >= Bubble.Type.Color81 && oneBubbleAtPosition.type <= Bubble.Type.Color88) {
								hingeNumber++;
								StartCoroutine (setCreater (oneBubbleAtPosition));
							}
							if (oneBubbleAtPosition.type == Bubble.Type.Color32) {
								oneBubbleAtPosition.bull_sprite = bull_sprite;
							}
							// In BottonChance levels, cell codes above 100 get a 2D circle
							// collider. Color54 bubbles get a kinematic Rigidbody2D and go into
							// ball_54_list instead of _grid, so grid scans don't see them.
							if (Commondata.current_game_type == GameType.BottonChance) {
								if (int.Parse (cell) > 100) {
									oneBubbleAtPosition.gameObject.AddComponent<CircleCollider2D> ();
								}
								if (oneBubbleAtPosition.type == Bubble.Type.Color54) {
									Rigidbody2D rigidbody2D = oneBubbleAtPosition.gameObject.AddComponent<Rigidbody2D> ();
									rigidbody2D.isKinematic = true;
									rigidbody2D.gravityScale = 60f;
								}
								if (oneBubbleAtPosition.type == Bubble.Type.Color54) {
									ball_54_list.Add (oneBubbleAtPosition);
								} else {
									_grid.Set (i, j, oneBubbleAtPosition);
								}
							} else {
								_grid.Set (i, j, oneBubbleAtPosition);
							}
							// RoundedFlags bubbles store their own row and column and hang under
							// Meshes. All other bubbles hang under ball_parent.
							if (Commondata.current_game_type == GameType.RoundedFlags) {
								oneBubbleAtPosition.row = i;
								oneBubbleAtPosition.col = j;
								oneBubbleAtPosition.transform.parent = Meshes.transform;
							} else {
								oneBubbleAtPosition.gameObject.transform.parent = ball_parent.transform;
							}
							// bubbleCount counts placed bubbles and sets the maximum score: bull_fraction
							// per bubble.
							bubbleCount++;
						}
					}
				}
			}
		}
		current_max_rows = G.rowsInData;
		if (Commondata.current_game_type != GameType.RoundedFlags) {
			// Outside RoundedFlags the board top is moved so that about show_rows rows are in
			// view. With radius 0.5 and show_rows 8, top = -sqrt(3)*1*10 + 1 ≈ -16.32, and
			// ball_parent is moved to that height.
			_boundRect.top = 0f - Mathf.Sqrt (3f) * 2f * G.radius * (show_rows + 2f) + 2f * G.radius;
			ball_parent.transform.position = new Vector3 (ball_parent.transform.position.x, _boundRect.top, ball_parent.transform.position.z);
		}
		last_row_count = current_max_rows;
		sprite_animation.Shoot_begin ();
		// The level's maximum score is bull_fraction per placed bubble. For example, 40 bubbles at
		// 10 each give 400.
		Commondata.max_Fraction = G.bull_fraction * bubbleCount;
		is_first_loader = true;
		if (Commondata.current_game_type != GameType.RoundedFlags) {
			StartCoroutine (resetLayer (2f));
		}
		Commondata.top_target_show = true;
		Commondata.LevelLoaded = true;
		Commondata.LevelLoaded_starManager = true;
		// Clears stars 1 to 3 so the star display starts empty.
		for (int k = 1; k < 4; k++) {
			setStarImage (k, false);
		}
		levelTarget.GetComponent<target> ().changgeAcivae ();
		if (Commondata.current_game_addType > 0) {
			Singleton<CreateMesh>.Instance.startCreate ();
		}
	}

	/// <summary>
	/// Coroutine that waits one second and then chains a bubble to CreateParent. It adds a HingeSet
	/// under the bubble, registers it in CreateMesh.hinges, and joins the child "chain 12" to
	/// CreateParent's Rigidbody2D. The wait lets the loading loop place CreateParent first, even
	/// when the anchor cell comes after this bubble.
	/// </summary>
	private IEnumerator setCreater(Bubble one) {
		yield return new WaitForSeconds (1f);
		GameObject hingeObj = UnityEngine.Object.Instantiate (HingeSet, one.transform.position, Quaternion.identity) as GameObject;
		hingeObj.transform.parent = one.transform;
		Singleton<CreateMesh>.Instance.hinges.Add (hingeObj);
		Rigidbody2D targetRig = CreateParent.GetComponent<Rigidbody2D> ();
		HingeJoint2D jin = hingeObj.transform.FindChild ("chain 12").gameObject.GetComponent<HingeJoint2D> ();
		jin.connectedBody = targetRig;
	}

	/// <summary>
	/// Maps a RoundedFlags cell to its square in the list that LoadNextLevel fills row by row, so
	/// it is only valid after that list has been built.
	/// </summary>
	public GameObject GetSquare(int row, int col) {
		int oddRowsAbove = 0;
		for (int i = row - 1; i >= 0; i--) {
			if (i % 2 != 0) {
				oddRowsAbove++;
			}
		}
		// Odd rows hold one square fewer, because the build loop skips column 10 on odd rows, so
		// the flat index drops one slot for every odd row above this one. With G.cols of 11, row 3
		// col 2 gives oddRowsAbove = 1 (row 1 only) and index 3*11 + 2 - 1 = 34.
		return squares [row * G.cols + col - oddRowsAbove];
	}

	/// <summary>
	/// Clears the RoundedFlags square list. It destroys every object tagged "Mesh" and resets the
	/// RoundedLevel component on "-Meshes" before new squares are built.
	/// </summary>
	public void ResetSquare() {
		squares = new List<GameObject> ();
		GameObject[] meshes = GameObject.FindGameObjectsWithTag ("Mesh");
		foreach (GameObject mesh in meshes) {
			UnityEngine.Object.Destroy (mesh);
		}
		GameObject.Find ("-Meshes").GetComponent<RoundedLevel> ().Reset ();
	}

	private void FixedUpdate() {
	}

	/// <summary>
	/// Does nothing while the game is paused or already won or lost.
	/// </summary>
	private void Update() {
		if (Commondata.game_is_pause || iswinorlose) {
			return;
		}
		// The 0.005 s interval is shorter than a normal frame, so WinOrLose runs on almost every
		// frame once gamecanstar is set, which happens at the first StartFire.
		timewinUpdate += Time.deltaTime;
		if (timewinUpdate > 0.005f) {
			timewinUpdate = 0f;
			if (!iswinorlose && gamecanstar) {
				WinOrLose ();
			}
		}
		// Touch input is ignored while the guide is up and after a shot has been fired, until
		// _firedJudge is cleared.
		if (!isGuide && !_firedJudge) {
			UpdateTouch ();
		}
	}

	private void UpdateTouch() {
		// While isLineTouch is set, any held touch above the shooter's screen height counts as a
		// new aim start every frame. Once no finger is down, a pending cancel clears the aim line
		// once.
		if (Input.touchCount > 0 && isLineTouch && _shooter != null) {
			Touch touch = Input.GetTouch (0);
			Finger finger = new Finger ();
			finger.x = touch.position.x;
			finger.y = touch.position.y;
			// Only touches above the shooting point aim. Touches below it clear the line in the
			// second block.
			if (finger.y > Camera.main.WorldToScreenPoint (shoot_point.transform.localPosition).y) {
				HandleTouchBegan (finger);
				SetPoint.Set (finger.x, finger.y, 0f);
				Begin_point = SetPoint;
			}
		} else if (Input.touchCount == 0 && isCancelTouch) {
			ClearLineArrayPoint ();
			isCancelTouch = false;
		}
		// The first touch after a finger hint closes the hint only when isCanTouch allows it.
		// Until then the hint blocks all aiming.
		if (!_fired && ball_is_move && Input.touchCount > 0) {
			if (isFingerTouch && isCanTouch) {
				panelFinger.SetActive (false);
				isFingerTouch = false;
			} else if (isFingerTouch) {
				return;
			}
			// isFingerTouch is always false here, because the branches above either cleared it or
			// returned, so hide runs on every handled touch frame.
			if (!isFingerTouch) {
				hide ();
			}
			Touch touch = Input.GetTouch (0);
			Finger finger = new Finger ();
			finger.x = touch.position.x;
			finger.y = touch.position.y;
			if (finger.y > Camera.main.WorldToScreenPoint (shoot_point.transform.localPosition).y) {
				// Each touch phase goes to its own handler. Ended and Canceled also clear the aim
				// line, so nothing is left drawn after the finger lifts.
				if (touch.phase == TouchPhase.Began) {
					HandleTouchBegan (finger);
					SetPoint.Set (finger.x, finger.y, 0f);
					Begin_point = SetPoint;
				}
				if (touch.phase == TouchPhase.Moved) {
					HandleTouchMoved (finger);
				}
				if (touch.phase == TouchPhase.Ended) {
					HandleTouchEnded (finger);
					ClearLineArrayPoint ();
				}
				if (touch.phase == TouchPhase.Canceled) {
					HandleTouchCanceled (finger);
					ClearLineArrayPoint ();
				}
			} else {
				ClearLineArrayPoint ();
			}
		}
	}

	/// <summary>
	/// Coroutine that moves the fired shooter one step every time_update seconds. Ticks before a
	/// shot, or without a shooter, are skipped.
	/// </summary>
	private IEnumerator UpdateMove(float time_update) {
		while (true) {
			yield return new WaitForSeconds (time_update);
			if (!_fired || !(_shooter != null)) {
				continue;
			}
			Vector3 position = _shooter.transform.position;
			float x = position.x;
			float y = position.y;
			// A collision flagged on the shooter replaces the direction with the normalised
			// PositionOfCollider and records where the bounce happened. That tick moves nothing,
			// and the next tick continues in the new direction.
			if (_shooter.isCollision) {
				_dx = PositionOfCollider.normalized.x;
				_dy = PositionOfCollider.normalized.y;
				BouncePosition = _shooter.transform.position;
				_shooter.isCollision = false;
				continue;
			}
			// IsFinalParkingIndex returns the next position and direction for a step of
			// G.bubbleSpeed, and says whether the bubble should stop there.
			ParkingStateInfo parkingStateInfo = IsFinalParkingIndex (G.bubbleSpeed, collisionEpsilon, x, y, _dx, _dy, true);
			_dx = parkingStateInfo.dx;
			_dy = parkingStateInfo.dy;
			x = parkingStateInfo.x;
			y = parkingStateInfo.y;
			// AddCollider is set by the collision checks when the shooter hits the CreateMesh box
			// grid. Without it the bubble parks in the main grid. With it the bubble is snapped
			// onto that grid's square at its row and column and handed to CreateMesh to settle.
			if (parkingStateInfo.final && !AddCollider) {
				SetPoint.Set (x, y, 0f);
				ParkBubble (SetPoint);
			} else if (parkingStateInfo.final && AddCollider) {
				_shooter.gameObject.transform.parent = Singleton<CreateMesh>.Instance.BallOfContain.transform;
				GameObject square = Singleton<CreateMesh>.Instance.GetSquare (_shooter.row, _shooter.col).gameObject;
				_shooter.gameObject.transform.position = square.transform.position;
				Singleton<CreateMesh>.Instance.boxGrid.Set (_shooter.row, _shooter.col, _shooter);
				if (tuoweiEffect) {
					UnityEngine.Object.Destroy (tuoweiEffect);
				}
				Singleton<CreateMesh>.Instance.checkBall = _shooter;
				Singleton<CreateMesh>.Instance.StopBubble ();
			} else if (_shooter) {
				// A step that doesn't park moves the shooter by the difference between the new and
				// old positions.
				_shooter.transform.Translate (x - position.x, y - position.y, 0f);
			} else {
				LoadShooterBubble ();
			}
		}
	}

	/// <summary>
	/// Launches the current shooter along _shootingAngle. It spends the shot, starts the trail
	/// effect and plays a sound. It also updates the counters for special bubbles, and when
	/// haveBounce is set it gives the shooter the physics setup used for bounces. Without a shooter
	/// it does nothing.
	/// </summary>
	public void StartFire() {
		if (!_shooter) {
			return;
		}
		gamecanstar = true;
		isLineTouch = false;
		// Ordinary levels spend no bullet here. The other listed types spend one through
		// startFireTypeTwo, and unlisted types skip this step.
		switch (Commondata.current_game_type) {
		case GameType.Ordinary:
			startFireTypeOne ();
			break;
		case GameType.CollectChesses:
		case GameType.SaveMonster:
		case GameType.RoundedFlags:
		case GameType.BottonChance:
			startFireTypeTwo ();
			break;
		}
		if (Commondata.current_bull_number < 0) {
			Commondata.current_bull_number = 0;
		}
		if (!_shooter) return;
		// _fired lets UpdateMove start stepping the bubble, and _firedJudge blocks touch input
		// until it is cleared.
		_fired = true;
		_firedJudge = true;
		iTween.Stop (_shooter.gameObject);
		tuoweiEffect = UnityEngine.Object.Instantiate (tuowei);
		tuoweiEffect.transform.parent = _shooter.gameObject.transform;
		tuoweiEffect.transform.position = _shooter.gameObject.transform.position;
		tuoweiEffect.SetActive (true);
		// The angle is in degrees. At 90° the direction is (0, 1), straight up, and at 45° it is
		// about (0.707, 0.707).
		_dx = Mathf.Cos (_shootingAngle * ((float)Math.PI / 180f));
		_dy = Mathf.Sin (_shootingAngle * ((float)Math.PI / 180f));
		// Random.Range with integers excludes 4, so the result is 0 to 3. A 1 plays shoot01, a 2
		// plays shoot02, and 0 or 3 play shoot03.
		int shotSound = UnityEngine.Random.Range (0, 4);
		if (shotSound == 1) {
			Singleton<AudioManager>.Instance.PlaySound (shoot01);
		} else if (shotSound == 2) {
			Singleton<AudioManager>.Instance.PlaySound (shoot02);
		} else {
			Singleton<AudioManager>.Instance.PlaySound (shoot03);
		}
		// Color11 and Color12 shots use up one stored special ball each and are reported to the
		// game data and user data singletons.
		if (_shooter.type == Bubble.Type.Color11) {
			ChangeCleanBallNum (-1, 0);
			Singleton<GameDataManager>.Instance.setCleanNumber ();
			Singleton<PushUserData>.Instance.ShootCleanBall ();
		} else if (_shooter.type == Bubble.Type.Color12) {
			ChangeClourBallNum (-1, 0);
			Singleton<GameDataManager>.Instance.setRainbowNumber ();
			Singleton<PushUserData>.Instance.ShootRainbow ();
		}
		// Bounce shots move under physics: a dynamic body with no gravity, no rotation and
		// continuous collision detection, plus a circle collider of radius 18.
		if (_shooter && haveBounce) {
			if (_shooter.gameObject.GetComponent<Rigidbody2D> () == null) {
				_shooter.gameObject.AddComponent<Rigidbody2D> ();
			}
			Rigidbody2D rigidbody2D = _shooter.gameObject.GetComponent<Rigidbody2D> ();
			rigidbody2D.isKinematic = false;
			rigidbody2D.gravityScale = 0f;
			rigidbody2D.mass = 0f;
			rigidbody2D.freezeRotation = true;
			rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			CircleCollider2D circleCollider2D = _shooter.gameObject.GetComponent<CircleCollider2D> ();
			if (null == circleCollider2D) {
				circleCollider2D = _shooter.gameObject.AddComponent<CircleCollider2D> ();
			}
			circleCollider2D.radius = 18f;
			_shooter.isShooter = true;
			BouncePosition = GetShooterPosition ();
		}
		// One heart is taken on the first shot while costCoin is false. Later shots take nothing
		// until costCoin is cleared.
		if (!costCoin) {
			costCoin = true;
			Singleton<GameDataManager>.Instance.AddHeartNumber (-1);
		}
		Singleton<GameDataManager>.Instance.setShootNumber ();
	}

	private void startFireTypeOne() {
	}

	/// <summary>
	/// Spends one bullet unless the shooter is one of Color11 to Color14. Those special bubbles are
	/// free.
	/// </summary>
	private void startFireTypeTwo() {
		if (_shooter.type != Bubble.Type.Color11 && _shooter.type != Bubble.Type.Color12 && _shooter.type != Bubble.Type.Color13 && _shooter.type != Bubble.Type.Color14) {
			Commondata.current_bull_number--;
		}
	}

	/// <summary>
	/// Returns true and stores the hit in collider_ball when the shooter is close enough to a
	/// bubble. It scans _grid from MaxRow back to MaxRow - 12 (rows 20 down to 8 for MaxRow 20,
	/// rows 5 down to 0 for MaxRow 5), then the CreateMesh box grid when the level has an add type.
	/// The first match wins.
	/// </summary>
	private bool IsCollidingOthers(Vector3 shooterPosition, float epsilon) {
		for (int lowestRow = _grid.MaxRow - 12 >= 0 ? (_grid.MaxRow - 12) : 0, row = _grid.MaxRow; row >= lowestRow; row--) {
			for (int i = 0; i < G.cols; i++) {
				Bubble bubble = _grid.Get (row, i);
				if (null != bubble) {
					Vector3 position = bubble.transform.position;
					// With haveBounce, bubbles of types Color69 to Color72 are bounced off instead
					// of stuck to, unless the shooter is Color11, Color13 or Color14. A bounce
					// uses a fixed 0.3 distance, sets Bounce and reports no collision, so the shot
					// keeps moving.
					if (haveBounce && bubble.type >= Bubble.Type.Color69 && bubble.type <= Bubble.Type.Color72 && _shooter.type != Bubble.Type.Color11 && _shooter.type != Bubble.Type.Color13 && _shooter.type != Bubble.Type.Color14) {
						if (IsCloseEnoughBounce (shooterPosition, position, 0.3f)) {
							Bounce = true;
							return false;
						}
					} else if (IsCloseEnough (shooterPosition, position, epsilon)) {
						collider_ball = bubble;
						return true;
					}
				}
			}
		}
		if (Commondata.current_game_addType > 0) {
			MoveBubbleGrid boxGrid = Singleton<CreateMesh>.Instance.boxGrid;
			for (int lowestRow = (boxGrid.MaxRow - 12 >= 0) ? (boxGrid.MaxRow - 12) : 0, row = boxGrid.MaxRow; row >= lowestRow; row--) {
				for (int j = 0; j < G.movecols; j++) {
					Bubble boxBubble = boxGrid.Get (row, j);
					if (null != boxBubble) {
						Vector3 boxPosition = boxBubble.transform.position;
						if (IsCloseEnough (shooterPosition, boxPosition, epsilon)) {
							collider_ball = boxBubble;
							// AddCollider tells UpdateMove to settle the shooter in the box grid
							// rather than in _grid.
							AddCollider = true;
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Works like IsCollidingOthers without the bounce case: bubbles of types Color69 to Color72
	/// count as ordinary hits within epsilon.
	/// </summary>
	private bool IsCollidingOthers2(Vector3 shooterPosition, float epsilon) {
		for (int lowestRow = (_grid.MaxRow - 12 >= 0) ? (_grid.MaxRow - 12) : 0, row = _grid.MaxRow; row >= lowestRow; row--) {
			for (int i = 0; i < G.cols; i++) {
				Bubble bubble = _grid.Get (row, i);
				if (null != bubble) {
					Vector3 position = bubble.transform.position;
					if (IsCloseEnough (shooterPosition, position, epsilon)) {
						collider_ball = bubble;
						return true;
					}
				}
			}
		}
		if (Commondata.current_game_addType > 0) {
			MoveBubbleGrid boxGrid = Singleton<CreateMesh>.Instance.boxGrid;
			for (int lowestRow = (boxGrid.MaxRow - 12 >= 0) ? (boxGrid.MaxRow - 12) : 0, row = boxGrid.MaxRow; row >= lowestRow; row--) {
				for (int j = 0; j < G.movecols; j++) {
					Bubble boxBubble = boxGrid.Get (row, j);
					if (null != boxBubble) {
						Vector3 boxPosition = boxBubble.transform.position;
						if (IsCloseEnough (shooterPosition, boxPosition, epsilon)) {
							collider_ball = boxBubble;
							AddCollider = true;
							return true;
						}
					}
				}
			}
		}
		return false;
	}
}
