/*
 * Manages the shot queue, aiming, flight and landing for bubbles. LoadShoottype_two turns the
 * waiting _next bubble into the _shooter bubble. ExchangeBull and the two Exchange…Bull methods
 * swap or replace those bubbles by destroying them and building new ones through
 * GetOneBubbleAtPosition. HandleTouchMoved aims the cannon and lays out guide dots by running
 * getLineofsightPoint step by step; that method writes its results into the shared fields
 * current_x, current_y, _dx and _dy. HandleTouchEnded fires the shot, and IsFinalParkingIndex
 * advances the bubble one step at a time until it parks on a grid index. CheckShootBull,
 * CheckFixedSpecialBull and CheckFixedBull then trigger effects from the shot bubble and from
 * special bubbles next to where it landed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BubbleManager : MonoBehaviour
{
	/// <summary>
	/// Runs only while the grid holds bubbles. If _next is empty and shots remain, it first makes a
	/// _next and spends one shot. It then builds _shooter from _next's type, destroys _next and
	/// makes a fresh random _next while the shot count is still positive.
	/// </summary>
	void LoadShoottype_two(){
		if (_grid.Count > 0){
			if (_next == null){
				if (Commondata.current_bull_number > 0 ){
					if(Commondata.level_number == 1){
						// The first level-1 load gives a fixed Color3 bubble and stores the flag,
						// so every later load on that level picks a random colour.
						if(PlayerPrefs.GetInt("guide_shooter_ball",0) == 0){
							PlayerPrefs.SetInt("guide_shooter_ball",1);
						_next = GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.Color3);
						} else {
						_next = GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.None);
						}
					} else {
						_next = GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.None);
					}

				// The shot count drops only when a _next is created here. When it reaches zero,
				// this branch makes nothing and _next stays null.
				Commondata.current_bull_number -- ;
				}
				_shooter = null;
			}

			bool replaceNext = true;
			// A pending combo reward replaces the shot with a Color13 bubble. _next is kept for
			// the following shot, because replaceNext=false skips destroying it and returns early.
			if(_next){ //不为空
				if(Commondata.Combo_RewardBull == 1){
					Commondata.Combo_RewardBull = 0;
					replaceNext = false;
					_shooter = GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.Color13);
					changeBullEffect(_shooter,effect26);
					sprite_animation.Shoot_Five();
					fiveshooteffect.gameObject.SetActive(true);
					AudioManager.Instance.PlaySound(fiveShoot);
				}
				 else {
					List<Bubble.Type> allUnique= _grid.GetAllUniqueTypes();
					// Keeps _next's colour only while that colour still exists on the grid. A
					// colour that has been cleared off the board falls back to a random colour
					// that is still present.
					if(allUnique.Contains(_next.type)){//如果是在里面的才发特殊球
						_shooter = GetOneBubbleAtPosition(GetNextPosition(),_next.type);
					} else {//不然就发普通球
						_shooter = GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.None);
					}

				fiveshooteffect.gameObject.SetActive(false);
				}
				
				// Special shooter types spawn their matching pop effect at the fixed
				// hugePopEffectpos marker, not at the bubble.
				if(_shooter.type == Bubble.Type.Color11){
					createEffect(G.getCleanboom,hugePopEffectpos.transform.position);
				} else if (_shooter.type == Bubble.Type.Color12){
					createEffect(G.getColorboom,hugePopEffectpos.transform.position);
				} else if(_shooter.type == Bubble.Type.Color13){
					createEffect(G.getsmallboom,hugePopEffectpos.transform.position);
				} else if (_shooter.type == Bubble.Type.Color14){
					createEffect(G.getlineboom,hugePopEffectpos.transform.position); 
				}

				   GameObject Createbull = GameObject.Find("Createbull"); 
				   GameObject beginPosition =  Createbull.transform.Find("bullbeginPosition").gameObject;
				   bullpath path =beginPosition.GetComponent<bullpath>();
				   // Moves the shooter along the path found under Createbull/bullbeginPosition.
				   // The shooter slot uses argument 1, and ExchangeBull uses 2 for the _next slot.
				   path.itweenMove(_shooter.gameObject,1);
			}

			// Plays only when exactly ten shots remain, so a count that skips past 10 never plays
			// it.
			if (Commondata.current_bull_number == 10){
				AudioManager.Instance.PlaySound(reciprocal_tenball);
			}
			
			// _next is destroyed because its type now lives in _shooter. On the reward path _next
			// is kept and the method stops here.
			if( replaceNext && _next){
				Destroy(_next.gameObject);
			} else {
				replaceNext = true;
				return;
			}
		
			if(Commondata.current_bull_number > 0 ){
				_next= GetOneBubbleAtPosition(GetNextPosition(),Bubble.Type.None);
			} else {
				_next = null;
			}
		
			
		} 

	}




	/// <summary>
	/// Swaps the colours of _shooter and _next by destroying both and rebuilding each with the
	/// other's type. Nothing happens while a shot is in flight, when either bubble is missing, or
	/// when the shooter is a Color11–14 special.
	/// </summary>
	public void ExchangeBull(){
					
		if(ball_is_fire || _fired){
			return;
		}

		if(_shooter == null || _next == null){
			return;
		}

		if( _shooter.type ==  Bubble.Type.Color11 || _shooter.type == Bubble.Type.Color12 || _shooter.type == Bubble.Type.Color13 || _shooter.type == Bubble.Type.Color14){
			return;
		}

		Bubble nextCopy   ;
		// A temporary bubble holds _next's type, because _next is destroyed before the new
		// _shooter is built; it is destroyed at the end.
		nextCopy = GetOneBubbleAtPosition(GetNextPosition(),_next.type);	
		if( _next == null ){
			return;
		}

		if(_next){
			 Destroy(_next.gameObject);
             // The new _next is created at the shooter position with the old shooter type, then
             // slides to the next slot with path argument 2.
             _next = GetOneBubbleAtPosition(GetShooterPosition(),_shooter.type);
			 if(_next.type == Bubble.Type.Color11){	
				changeBullEffect(_next,effect24);			
			} else if (_next.type == Bubble.Type.Color12){			
				changeBullEffect(_next,effect25);
			} else if (_next.type == Bubble.Type.Color13){				
				changeBullEffect(_next,effect26);
			} else if (_next.type == Bubble.Type.Color14){						
				changeBullEffect(_next,effect27);
			}


		   GameObject Createbull = GameObject.Find("Createbull"); 
		   GameObject beginPosition =  Createbull.transform.Find("bullbeginPosition").gameObject;
		   bullpath path =beginPosition.GetComponent<bullpath>();
		   path.itweenMove(_next.gameObject,2);
		}
		
		
		if(_shooter){	
			 Destroy(_shooter.gameObject);
			 // The new shooter is created at the next slot with the saved type, then slides into
			 // place with path argument 1.
			 _shooter = GetOneBubbleAtPosition(GetNextPosition(),nextCopy.type);	
			if(_shooter.type == Bubble.Type.Color11){	
				changeBullEffect(_shooter,effect24);			
			} else if (_shooter.type == Bubble.Type.Color12){			
				changeBullEffect(_shooter,effect25);
			} else if (_shooter.type == Bubble.Type.Color13){				
				changeBullEffect(_shooter,effect26);
			} else if (_shooter.type == Bubble.Type.Color14){						
				changeBullEffect(_shooter,effect27);
			}

		   GameObject Createbull = GameObject.Find("Createbull"); 
		   GameObject beginPosition =  Createbull.transform.Find("bullbeginPosition").gameObject;
		   bullpath path =beginPosition.GetComponent<bullpath>();
		   path.itweenMove(_shooter.gameObject,1);
		}


		Destroy(nextCopy.gameObject);
		AudioManager.Instance.PlaySound(exchange);
		// Each successful swap is recorded; the early returns above record nothing.
		GameDataManager.Instance.setExchangeNumber();
	}

	/// <summary>
	/// Replaces the shooter with the type mapped from tag. Unity's Destroy takes effect at the end
	/// of the frame, so _shooter.type can still be read after the Destroy call.
	/// </summary>
	public void ExchangeShootBull(int tag){//交换射手球
		//先删除射手球

		if(_shooter){
			Destroy(_shooter.gameObject);

			// For a normal shooter, its type is saved in bubble_tag before it is replaced. If the
			// shooter is already Color11 or Color12, that saved type is restored instead. Example:
			// a Color3 shooter becomes Color11 with bubble_tag = Color3, and calling again while
			// it is Color11 brings back Color3.
			if (_shooter.type != Bubble.Type.Color11 && _shooter.type != Bubble.Type.Color12 ){
				bubble_tag = _shooter.type;				
				AudioManager.Instance.PlaySound(getballeffect); 
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(),getBullType( tag)); 		


				//判断是否是冰雪球
				if(_shooter.type == Bubble.Type.Color11){	
					changeBullEffect(_shooter,effect24);			
				} else if (_shooter.type == Bubble.Type.Color12){			
					changeBullEffect(_shooter,effect25);
				}
			} else {

				_shooter = GetOneBubbleAtPosition(GetShooterPosition(),bubble_tag); 
			}
			
			// Bobs the new shooter 20 units up and back over 0.2 seconds, repeating.
			iTween.MoveTo(_shooter.gameObject,
			iTween.Hash("y",_shooter.gameObject.transform.position.y+20,"time",0.2f,"looptype","pingpong"));
		}
	}

	/// <summary>
	/// Unlike ExchangeShootBull, this always saves the current type to bubble_tag and always
	/// applies effect25, whatever type the tag gives.
	/// </summary>
	public void ExchangeColorBull(int tag){//交换射手球
		//先删除射手球

		if(_shooter){
			Destroy(_shooter.gameObject);

			bubble_tag = _shooter.type;
			_shooter = GetOneBubbleAtPosition(GetShooterPosition(),getBullType(tag)); 
			AudioManager.Instance.PlaySound(getballeffect); 	
			changeBullEffect(_shooter,effect25);
			
			iTween.MoveTo(_shooter.gameObject,
			iTween.Hash("y",_shooter.gameObject.transform.position.y+20,"time",0.2f,"looptype","pingpong"));
		}
	}




	/// <summary>
	/// Hides the bubble's sprite and parents a new copy of the effect prefab at the bubble's
	/// position, so the effect travels with the bubble.
	/// </summary>
	void changeBullEffect(Bubble shooterbull,GameObject effect){
		SpriteRenderer tmpSpriteRenderer = shooterbull.GetComponent<SpriteRenderer>();
		tmpSpriteRenderer.sprite = null;

	   GameObject trailObject = Instantiate(effect);
		trailObject.transform.parent = shooterbull.transform;
		trailObject.transform.position = shooterbull.transform.position;
		trailObject.SetActive(true);
		if(_shooter.type == Bubble.Type.Color12){
			trailObject.transform.position = new Vector3(shooterbull.transform.position.x,shooterbull.transform.position.y,shooterbull.transform.position.z);
		}

	}

	/// <summary>
	/// Builds every bubble in this file. With type None it picks a random colour already on the
	/// grid, and falls back to Color1 if that still yields None. The prefab, rotation, sprite and
	/// extras are chosen by type range. The Bubble's type is always set to the requested type, even
	/// when its sprite comes from a different type.
	/// </summary>
	public Bubble GetOneBubbleAtPosition(Vector3 position,Bubble.Type type = Bubble.Type.None){
		if(type == Bubble.Type.None){
			type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
		}

		if(type == Bubble.Type.None){
			type = Bubble.Type.Color1;
		}


		GameObject balleffect;
		if (type >= Bubble.Type.Color21 && type <= Bubble.Type.Color26){
			balleffect = Instantiate(ball_21_26,position, Quaternion.identity) as GameObject ;

		} else if(type == Bubble.Type.Color39){
			balleffect = Instantiate(ball_39,position, Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color40){
			balleffect = Instantiate(ball_40,position, Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color53){
			// Color53 is spawned offset by (10, 15) from the requested position; the others use
			// the position as given.
			balleffect = Instantiate(ball_53,position + new Vector3(10,15,0), Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color54){
			balleffect = Instantiate(ball_54,position, Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color51){
			balleffect = Instantiate(ball_51,position, Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color55){
			balleffect = Instantiate(ball_55,position, Quaternion.identity) as GameObject ;

		} else if(type == Bubble.Type.Color56){
			balleffect = Instantiate(ball_56,position, Quaternion.identity) as GameObject ;
		} else if(type == Bubble.Type.Color69){
			// The two rotated types (−60° and −120°) also set haveBounce.
			balleffect = Instantiate(ball_69,position, Quaternion.Euler(0,0,-60)) as GameObject ;
			haveBounce = true;

		} else if(type == Bubble.Type.Color71){
			balleffect = Instantiate(ball_71,position, Quaternion.Euler(0,0,-120)) as GameObject ;
			haveBounce = true; 
		}
		 else if (type >= Bubble.Type.Color61 && type <= Bubble.Type.Color68){
			balleffect = Instantiate(ball,position, Quaternion.identity) as GameObject;
			SpriteRenderer ball_skin = balleffect.GetComponent<SpriteRenderer>();
			// Bubbles in the 61–68 range show the sprite of type minus EditType and get a
			// MoveCloudPrefab child at local origin, stored in moveColudCh.
			ball_skin.sprite = getBubbleSprite(type - EditType);
		   GameObject MovecloudObject = Instantiate(MoveCloudPrefab);
			MovecloudObject.transform.parent = balleffect.transform;
			balleffect.GetComponent<Bubble>().moveColudCh = MovecloudObject;
			// SetPoint is a shared field reused here as the zero local offset.
			SetPoint.Set(0,0,0);
			MovecloudObject.transform.localPosition = SetPoint;
		}else if ((int)type == moveEditType){
			balleffect = Instantiate(ball,position, Quaternion.identity) as GameObject;
			SpriteRenderer ball_skin = balleffect.GetComponent<SpriteRenderer>();
			ball_skin.sprite = getBubbleSprite(Bubble.Type.Color1);
		} else if (type >= Bubble.Type.C_HorizontalMove_red && type <= Bubble.Type.C_HorizontalMove_blue){
			balleffect = Instantiate(ball,position, Quaternion.identity) as GameObject;
			SpriteRenderer ball_skin = balleffect.GetComponent<SpriteRenderer>();
			ball_skin.sprite = getBubbleSprite(type - moveEditType);
		} else {
				balleffect = Instantiate(ball,position, Quaternion.identity) as GameObject;
				SpriteRenderer ball_skin = balleffect.GetComponent<SpriteRenderer>();
				ball_skin.sprite = getBubbleSprite(type);
			// The 41–45 types are drawn at sorting order 0; the 57, 58, 70 and 72 types are tinted
			// with startColor.
			if (type >= Bubble.Type.Color41 && type <=Bubble.Type.Color45) {  
				ball_skin.sortingOrder = 0;
			}

			if (type == Bubble.Type.Color57 || type == Bubble.Type.Color58 ||
				type == Bubble.Type.Color70 || type == Bubble.Type.Color72) {
				ball_skin.material.color = startColor;
			}
		}

		Bubble newBubble = balleffect.GetComponent<Bubble>();
		newBubble.type = type;
		
		return newBubble;
	}



	/// <summary>
	/// Advances a flying bubble by one step of speed along (dx, dy) and returns whether it parks,
	/// with the updated position and direction. It bounces off the side walls, destroys the shooter
	/// when it leaves the allowed area, and when parking snaps the position to a free cell.
	/// </summary>
	ParkingStateInfo IsFinalParkingIndex (float speed,float epsilon,float x, float y,float dx,float dy,bool playSound = false){//射出位置
		//CheckCollsion
		shouldPark = false;
		Bounce = false;
		
		//save the original position
		float oldX = x;
		float oldY = y;
		
		//next position
		x += dx * speed;
		y += dy * speed;
		// A wall hit clamps x one radius inside the wall and flips dx. Example: left = 0, radius =
		// 30, stepped x = 20 gives x = 30 and a negated dx.
		if (x < _boundRect.left + G.radius){
			x = _boundRect.left + G.radius;
			dx *= -1f;
			BouncePosition = _shooter.transform.position;
			if(playSound){
				AudioManager.Instance.PlaySound(reboundClip);
			}
		}
		
		if (x > _boundRect.right - G.radius){
			x = _boundRect.right - G.radius;
			dx *= -1f;
			BouncePosition = _shooter.transform.position;
			if(playSound){
				AudioManager.Instance.PlaySound(reboundClip);
			}
		}
		// In RoundedFlags the top reflects dy instead of parking, and falling 8 radii below the
		// bottom discards the shot and loads a new shooter.
		if(y > _boundRect.top && Commondata.current_game_type == GameType.RoundedFlags){
			dy *= -1f;
			BouncePosition = _shooter.transform.position;
		}
		if(y < _boundRect.bottom - 8 * G.radius && Commondata.current_game_type == GameType.RoundedFlags){
			Destroy(_shooter.gameObject);
			_shooter = null;
			LoadShooterBubble();
			return new ParkingStateInfo(false,x,y,dx,dy);
		}

		//bottom - invalid
		if (y < -300){
			Destroy(_shooter.gameObject);
			_shooter = null;
			return new ParkingStateInfo(false,x,y,dx,dy);
		}
		
		//top - park
		if (y > _boundRect.top - G.radius && Commondata.current_game_type != GameType.RoundedFlags){
			y = _boundRect.top - G.radius;
			shouldPark = true;
		}

		// Sets the height limit. RoundedFlags uses a fixed 24 radii. Other modes use the y of the
		// first occupied column in row MaxRow − 12 (clamped to 0), and the limit stays 0 when that
		// row is empty.
		float _max_y = 0f;
		int limitRow = 0;		
		if(Commondata.current_game_type == GameType.RoundedFlags) {
			_max_y = 24*G.radius;
		}else{
			limitRow = _grid.MaxRow - 12  < 0 ? 0: _grid.MaxRow - 12 ;
			for(int i = 0 ; i < G.cols ; i++){
					if(_grid.Get(limitRow,i) != null){
						_max_y = _grid.Get(limitRow,i).gameObject.transform.position.y;
						break;
					}
				}
		}

		if(_shooter){			
			if(_shooter.gameObject.transform.position.y >= _max_y){
				Destroy(_shooter.gameObject);
				_shooter = null;
			return new ParkingStateInfo(false,x,y,dx,dy); 
			}
		}

		// Bounce and AddCollider are cleared at the start of each step, so a true value read below
		// can only come from the collision check in this step.
		AddCollider = false;
		//if it is colliding another bubble - sparking
		if (!shouldPark) { if (IsCollidingOthers(new Vector3(x,y),epsilon)) { shouldPark = true;  }} 

		// After a bounce the position is pulled back 1.5 steps. Example: speed 10 and dx 0.6 take
		// 9 off x.
		if (Bounce) { 
			x -= dx * speed * 1.5f;
			y -= dy * speed * 1.5f;
		}
		
		if (shouldPark){
			Index index ;
			
			// Uses CreateMesh's boxGrid instead of _grid. If the target cell is taken, it backs
			// off two units of direction at a time toward the old position until it is free of
			// others. Only this branch writes row and col onto the shooter.
			if(AddCollider){
				index = Misc.PositionToRotalIndex3(collider_ball,new Vector3(x,y),CreateMesh.Instance);
				if(CreateMesh.Instance.boxGrid.Get(index) != null ){
					//back until we find a valid position
					while (!Mathf.Approximately(x,oldX) || !Mathf.Approximately(y,oldY) ){
						x -= dx * 2;
						y -= dy * 2;
						if(!IsCollidingOthers(new Vector3(x,y),epsilon)){
							break;
						}
					}
					index = Misc.PositionToRotalIndex3(collider_ball,new Vector3(x,y),CreateMesh.Instance);
				}
				_shooter.row = index.row;
				_shooter.col = index.col;			
			} else {
				if(Commondata.current_game_type == GameType.RoundedFlags) {
				index = Misc.PositionToRotalIndex2(collider_ball,new Vector3(x,y),this);
				} else {
				index =  Misc.PositionToIndex(_boundRect,new Vector3(x,y));
				}
				
				// When the computed cell is occupied, it backs off the same way, recomputes the
				// index and snaps to that cell's centre.
				if (_grid.Get(index) != null){
					//back until we find a valid position
					while (!Mathf.Approximately(x,oldX) || !Mathf.Approximately(y,oldY) ){
						x -= dx * 2;
						y -= dy * 2;
						if(!IsCollidingOthers(new Vector3(x,y),epsilon)){
							break;
						}
					}
					if(Commondata.current_game_type == GameType.RoundedFlags) {
						index = Misc.PositionToRotalIndex2(collider_ball,new Vector3(x,y),this);
					} else {
						index =  Misc.PositionToIndex(_boundRect,new Vector3(x,y));
					}
					//snap the position	to the most nearby one		
					Vector3 newPos = Misc.IndexToPosition(_boundRect,index,-1);
					x = newPos.x;
					y = newPos.y;
				}

			   // RoundedFlags overrides the position with the target square's position and stores
			   // the index in park_index.
			   if(Commondata.current_game_type == GameType.RoundedFlags) {
			   GameObject tarSquare = GetSquare(index.row,index.col);
			   park_index = index;
			   x = tarSquare.transform.position.x;
			   y = tarSquare.transform.position.y;
		   	  }
			}

		}

		return new ParkingStateInfo(shouldPark,x,y,dx,dy);
		
	}

	/// <summary>
	/// Compares squared distances to avoid a square root. Example: radius 30 and epsilon 0.9 give a
	/// limit of 54, so hits are within 2916.
	/// </summary>
	bool IsCloseEnough (Vector3 pos1,Vector3 pos2,float collisionEpsilon) {
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		return (dx * dx + dy * dy <= 2*G.radius * collisionEpsilon * (2*G.radius * collisionEpsilon));
	}

	bool IsCloseEnoughBounce (Vector3 pos1,Vector3 pos2,float collisionEpsilon) {
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		return (dx * dx + dy * dy <= 2*G.radius * collisionEpsilon * (2*G.radius * collisionEpsilon));
	}

	/// <summary>
	/// Shows all guide dots and aims right away, so a tap without movement still updates the aim.
	/// </summary>
	public void HandleTouchBegan(Finger f){
		isCancelTouch = true;
			for(int i = 0 ; i < linepoint_number ; i++){
				linearray[i].SetActive(true);
			}
		HandleTouchMoved(f);
	}

	public void HandleTouchMoved(Finger f){
		if(ball_is_fire){
			return;
		}
		// Unless isLineTouch is set, moves within 5 pixels of Begin_point on both axes are
		// ignored.
		if(isLineTouch) {
		} else if(Mathf.Abs(f.x - Begin_point.x) < 5 && Mathf.Abs(f.y - Begin_point.y) < 5) {
			return;
		}
				
		Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(f.x,f.y));

		//aim the cannon
		Vector3 shooterPos = GetShooterPosition();
		// The angle changes only when the touch is level with or above the shooter, and is clamped
		// away from horizontal. Example: a touch 100 right and 100 up gives 45°, and the cannon
		// turns by −45°, so straight up (90°) means no rotation.
		if (touchPos.y >= shooterPos.y){
			_shootingAngle = Mathf.Atan2(touchPos.y - shooterPos.y,touchPos.x - shooterPos.x) * Mathf.Rad2Deg;
			_shootingAngle = Mathf.Clamp(_shootingAngle,0+G.shootingMinAngle,180-G.shootingMinAngle);
			cannon.transform.rotation = Quaternion.Euler(0,0,_shootingAngle -90);
		}


		_dx =Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
		_dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);

		// current_x, current_y, _dx and _dy are overwritten by each simulated step. After the
		// loop, _dx and _dy hold the direction after the last bounce, not the aim.
		current_x = shooterPos.x;
		current_y = shooterPos.y;


		//记录线点的的位置
		current_line_point = 0;
		left_point = 0;
		right_point = 0;
		left_is_canRecord = false;
		right_is_canRecord = false;
 
				int step = 0;
		// Simulates the same stepping as a real shot. Only every second step is kept as a dot, and
		// no more than linepoint_number dots are kept.
		while(getLineofsightPoint(G.bubbleSpeed,collisionEpsilon,current_x,current_y,_dx,_dy)) {
				if(current_line_point < linepoint_number && step % 2 == 0 ){
					linearray_position[current_line_point] = new Vector3(current_x,current_y,LineQiu.transform.position.z);
					current_line_point++;
			}
				   step++;
		}

		// Dots are placed only when a shooter bubble exists.
		if(_shooter){
			 ResetLineArrayPoint(f);
		}

	}

	/// <summary>
	/// Does one simulated aiming step with no side effects on the bubbles and stores the result in
	/// current_x, current_y, _dx and _dy. It returns false once the line should end: at the top, on
	/// contact, or a few steps after a wall.
	/// </summary>
	bool getLineofsightPoint (float speed,float epsilon,float x, float y, float dx, float dy){
		bool addLineArray = true; 
		//save the original position
		float oldX = x;
		float oldY = y;

		x += dx * speed;
		y += dy * speed;

		if (x < _boundRect.left + G.radius){
			x = _boundRect.left + G.radius;
			dx *= -1f;
			left_is_canRecord = true;
			isRight = false;
		}
		// Counting starts on the step that hits a wall. That wall gives counts 1–7 and ends the
		// line on the 8th step; isRight records which wall was hit last.
		if(left_is_canRecord){
			left_point ++;
			if(left_point > 7){
				addLineArray = false;
			}
		}
		
		if (x > _boundRect.right - G.radius){
			x = _boundRect.right - G.radius;
			dx *= -1f;
			right_is_canRecord = true;
			isRight = true;
		}

		if(right_is_canRecord){
			right_point ++;
			if(right_point > 7){
				addLineArray = false;
			}
		}

		//top - park
		if (y > _boundRect.top - G.radius){
			y = _boundRect.top - G.radius;
			addLineArray = false;
		}

		if(addLineArray){
			if(IsCollidingOthers2(new Vector3(x,y),epsilon)){
					addLineArray = false;
			}
		}

		// On a stop, an occupied cell makes the point back off and snap to a cell centre. That
		// point stays in current_x and current_y but is not stored as a dot, because the caller's
		// loop ends on false.
		if(!addLineArray){
			Index index ;
			if (_grid.Get(index = Misc.PositionToIndex(_boundRect,new Vector3(x,y))) != null ){
				//back until we find a valid position
				while (!Mathf.Approximately(x,oldX) || !Mathf.Approximately(y,oldY) ){
					x -= dx * 2;
					y -= dy * 2;
					if(!IsCollidingOthers2(new Vector3(x,y),epsilon)){
						break;
					}
				}
				index = Misc.PositionToIndex(_boundRect,new Vector3(x,y));
				Vector3 newPos = Misc.IndexToPosition(_boundRect,index,-1);
				x = newPos.x;
				y = newPos.y;
			}
		}

		current_x = x;
		current_y = y;
		_dx = dx;
		_dy = dy;
		return addLineArray;
	}


	public void HandleTouchCanceled(Finger f){

	}

	/// <summary>
	/// The angle band picks the shooting animation: up to 65° shoots right, 65–115° shoots middle,
	/// and 115° up to the maximum shoots left. An angle outside the bands fires nothing.
	/// ball_is_fire is set even without a shooter, but _firedJudge is set only with one.
	/// </summary>
	public void HandleTouchEnded(Finger f){
		if(ball_is_fire){
			return;
		}
		if( _shootingAngle >= G.shootingMinAngle  && _shootingAngle <=65 ){
				sprite_animation.Shoot_right();
				ball_is_fire = true;
					if(_shooter){
						_firedJudge = true;
						}
			}else if(_shootingAngle > 65 && _shootingAngle  < 115){
			    sprite_animation.Shoot_middle();
				ball_is_fire = true;
				if(_shooter){
						_firedJudge = true;
						}
			} else if(_shootingAngle >= 115 && _shootingAngle <=  G.shootingMaxAngle ){
				sprite_animation.Shoot_left();
				ball_is_fire = true;
				if(_shooter){
						_firedJudge = true;
						}
			}
	}

	/// <summary>
	/// Applies the shot bubble's own special effect at the cell where it landed. Color12 always
	/// counts as handled; the others count only when they removed at least one cell, and plain
	/// types return false.
	/// </summary>
	bool CheckShootBull (Index index,Vector3 pos){
		bool handled = false;
		if(_shooter == null){
			return handled;
		}
		switch (_shooter.type){
		case Bubble.Type.Color11:
			List<Index> clearobstacles = GetClearobstacles(index);
			AudioManager.Instance.PlaySound(boom_clean);
			RemoveBubbles  (clearobstacles,BubbleManager.RemoveType.OtherRemoval);
			if (clearobstacles.Count > 0) {
			handled = true;
			}	
		break;
		case Bubble.Type.Color12:
			GetWithball(index);
			AudioManager.Instance.PlaySound(boom_color);
			handled = true;
		break;
		case Bubble.Type.Color13:
			List<Index> doubleRange = GetDoubleRange(index);
			 // The blast includes the landing cell itself, except in RoundedFlags at row 4, column
			 // 5.
			 if(Commondata.current_game_type != GameType.RoundedFlags  || (Commondata.current_game_type == GameType.RoundedFlags && (index.row!=4 || index.col!=5))){
			doubleRange.Add(index);
			 }
			createEffect(G.effect_boom3,pos);
			AudioManager.Instance.PlaySound(boom_blast);
			RemoveBubbles  (doubleRange,BubbleManager.RemoveType.OtherRemoval);
			if (doubleRange.Count > 0) {
			handled =true;
			}
		break;
		case Bubble.Type.Color14:
			List<Index> allhorizontal = Gethorizontal(index);
			// The lightning effect takes its x from effect8 and keeps the landing y.
			pos.x = effect8.transform.position.x;
			createEffect(G.effect_Lightning,pos);
			AudioManager.Instance.PlaySound(boom_transverse);
			RemoveBubbles  (allhorizontal,BubbleManager.RemoveType.OtherRemoval);
			if (allhorizontal.Count > 0) {
			handled =true;
			}
		break;
		}
		return handled;
	}


	 /// <summary>
	 /// Triggers the first Color36 neighbour of the parked cell and returns its result. An empty
	 /// neighbour is skipped.
	 /// </summary>
	 bool CheckFixedSpecialBull(Index index){
		bool created = false;
	   // GetRange's order decides which Color36 counts as first.
	   List<Index> allrang = GetRange(index);

		for(int i = 0 ; i < allrang.Count ; i++){
			Bubble neighbour =_grid.Get(allrang[i]);
			if(neighbour == null){
				continue;
			}
			switch(neighbour.type){
			case Bubble.Type.Color36:
				AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
				return AddBull(allrang[i]);
			}
			
		}

		return created;
	}

	/// <summary>
	/// Fires the effect of each special bubble around the parked cell. Several can trigger from one
	/// landing; a neighbour an earlier effect has emptied is skipped.
	/// </summary>
	void CheckFixedBull (Index index){
		List<Index> allrang = GetRange(index);

		for(int i = 0 ; i < allrang.Count ; i++){
			Bubble neighbour =_grid.Get(allrang[i]);
			if(neighbour == null){
				continue ;
			}
			switch(neighbour.type){
			case Bubble.Type.Color32:
					 AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
					 // Rainbow is centred on the landed cell, while the range and horizontal booms
					 // start from the special neighbour.
					 RainBow(index);
				break;
			case Bubble.Type.Color34:      
					AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);  
					RangeBoom(allrang[i]);
					break;
			case Bubble.Type.Color35:
					AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
					HorizontalBoom(allrang[i]);
				break;							
			case Bubble.Type.Color37:
					// Ice and snow blocks run their action before the effect is spawned; the other
					// boom types spawn the effect first.
					IceBlock(allrang[i],index);
				AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
				break;  
			case Bubble.Type.Color38:
					SnowBlock(allrang[i],index);
				AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
				break;  
			case Bubble.Type.Color39:
				AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
				AddShooterBall(allrang[i],index);
				break;
			case Bubble.Type.Color40:
				AddBullBoomEffect(neighbour.type,neighbour.gameObject.transform.position);
				ReduceShooterBall(allrang[i],index);
				break;
			case Bubble.Type.Color41:
				// Cold eruption types spawn no AddBullBoomEffect here.
				ColdEruptionLeft(allrang[i]);
			    break;
			case Bubble.Type.Color42:
				ColdEruptionRight(allrang[i]);
				break;
			case Bubble.Type.Color43:
				ColdEruptionCenter(allrang[i]);
				break;
			case Bubble.Type.Color44:
				ColdEruptionLeftOblique(allrang[i]);
				break;
			case Bubble.Type.Color45:
				ColdEruptionRightOblique(allrang[i]);
				break;
			case Bubble.Type.Color61:
			case Bubble.Type.Color62:
			case Bubble.Type.Color63:
			case Bubble.Type.Color64:
			case Bubble.Type.Color65:
			case Bubble.Type.Color66:
			case Bubble.Type.Color67:
			case Bubble.Type.Color68:
				  // Each cloud neighbour starts its own coroutine, so its effect runs over later
				  // frames after this loop returns.
				  StartCoroutine(CheckMoveCloud(allrang[i]));
				break;
			}
		}
	}	
}
