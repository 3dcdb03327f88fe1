#define DEBUG_LEVEL_LOG
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
#if IPHONE
#endif




public partial class BubbleManager : MonoBehaviour {





    private void ParkBubble(Vector3 currentPosition)
    {
        Index indexOfb;
        if (Commondata.current_game_type == GameType.RoundedFlags)
            indexOfb = park_index;
        else
            indexOfb = Misc.PositionToIndex(_boundRect, currentPosition);

        Vector3 indexPos;
        if (Commondata.current_game_type == GameType.RoundedFlags)
            indexPos = Misc.IndexToRotalPosition(indexOfb, this);
        else
        {
            indexPos = Misc.IndexToPosition(_boundRect, indexOfb);
        }
        Bubble bubbleInIndex = _grid.Get(indexOfb);


        if (bubbleInIndex != null)
        {
           
            if(bubbleInIndex.type >= Bubble.Type.Color69 && bubbleInIndex.type <= Bubble.Type.Color72)
            {
                _dx =-1f *  _dx;
                _dy = -1f * _dy;
            }
            D.log("The index ({0}, {1}) should be null, got from position ({2}, {3}).",
                          indexOfb.row, indexOfb.col,
                          currentPosition.x, currentPosition.y);
            return;
        }

        // Fixed the shooter to bubbles
        if (_shooter)
        {
            if (_shooter.GetComponent<Rigidbody2D>())
            {
                Destroy(_shooter.GetComponent<Rigidbody2D>());
            }
            if(Commondata.current_game_type==GameType.BottonChance)
            {
                CircleCollider2D circ =_shooter.gameObject.GetComponent<CircleCollider2D>();
                if(circ==null)
                {
                    circ=_shooter.gameObject.AddComponent<CircleCollider2D>();
                }
                circ.radius=20;
               
            }
            else if (_shooter.GetComponent<CircleCollider2D>())
            {
                Destroy(_shooter.GetComponent<CircleCollider2D>());
            }

            _shooter.isShooter = false;
        }


        if (tuoweiEffect)
        {
            Destroy(tuoweiEffect);
        }
        
        _shooter.transform.position = indexPos;
        _grid.Set(indexOfb, _shooter);
        if (Commondata.current_game_type == GameType.RoundedFlags)
        {
            _shooter.row = indexOfb.row;
            _shooter.col = indexOfb.col;
            _shooter.transform.parent = Meshes.transform;

        }
        else
            _shooter.gameObject.transform.parent = ball_parent.transform;


        if (Commondata.current_game_type == GameType.RoundedFlags)
        { 
            RoundedLevel.Instance.Rotate(Camera.main.WorldToScreenPoint(shoot_point.transform.localPosition),  indexPos, _boundRect, _grid);
        }
        GameObject baiquanEffect = UnityEngine.Object.Instantiate(baiquan);
        baiquanEffect.transform.parent = _shooter.gameObject.transform;
        baiquanEffect.transform.position = _shooter.gameObject.transform.position;
        baiquanEffect.SetActive(true);
        ParticleSystem par = baiquanEffect.GetComponent<ParticleSystem>();
        par.gameObject.AddComponent<CFX_AutoDestructShuriken>();


        if (!CheckShootBull(indexOfb, currentPosition))
        {
			if (_shooter != null) {				
				OnChain(indexOfb);
				CheckFixedBull (indexOfb);
				CheckFixedSpecialBull (indexOfb);
			}
        }
        
        OnUnlink(indexOfb);

        if (Commondata.current_game_type != GameType.RoundedFlags)
        {
            GetMax_Cross();
            if (last_row_count != current_max_rows)
                StartCoroutine(resetLayer(0.2f));
            resetTop();
        }



        LoadShooterBubble();//加载发射球;
    }
    public void resetLayerBuyAdd()
    {
        if (Commondata.current_game_type != GameType.RoundedFlags)
        {
            current_max_rows = _grid.MaxRow + Singleton<CreateMesh>.Instance.GetMax_boxCross() + 5;
            if (last_row_count != current_max_rows)
                StartCoroutine(resetLayer(0.2f));
        }
    }
    IEnumerator resetLayer(float wait_time)//下移主体
    { 
        ball_is_move = false;
        yield return new WaitForSeconds(wait_time);
        float move_time = 0;
        if (is_first_loader)
        {
            move_time = 2.5f;
            if (Commondata.current_game_addType == GameType.AddUnEqualStep2)
                show_rows = show_rows + 10;
        }
        else
        {
            show_rows = 8;
            move_time = 0.2f * Mathf.Abs(last_row_count - current_max_rows);
        }
        if (current_max_rows < show_rows)
        {
            _boundRect.top = Mathf.Sqrt(3) * G.radius * show_rows + 2 * G.radius;
        }
        else
        {
            _boundRect.top = Mathf.Sqrt(3) * G.radius * current_max_rows + 2 * G.radius;
        }


        iTween.MoveTo(ball_parent, iTween.Hash("y", _boundRect.top, "time", move_time, "easetype", "easeOutQuad"));
        StartCoroutine(checkMove(move_time + 0.1f));

        last_row_count = current_max_rows;   
    }
    IEnumerator checkMove(float dt)
    {
         yield return new WaitForSeconds(dt);

         if (Commondata.current_game_type == GameType.BottonChance)//下落空间少的时候出新小怪
             monster_54.SetActive(true);
        p_change.ChangeProgressBar();
        n_change.ChangeNumLabel();
        if (is_first_loader)
        {
            is_first_loader = false;
            for (int i = 0; i < ball_54_list.Count; ++i)
            {
                if (ball_54_list[i].gameObject.GetComponent<Rigidbody2D>() == null)
                    ball_54_list[i].gameObject.AddComponent<Rigidbody2D>();
                ball_54_list[i].gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }
        if (reward_is_special_ball)
        {
            reward_is_special_ball = false;
            StartCoroutine(playSpecialBallAnimation(1.9f));
        }
        else
        {

            ball_is_move = true;
        }
    }



   //播放奖励特殊棋子得动画
    IEnumerator playSpecialBallAnimation(float dt)//奖励特殊棋子动画
    {
        Singleton<AudioManager>.Instance.PlaySound(reward_sound);
        yield return new WaitForSeconds(dt);
       switch (Commondata.current_game_type)
        {
           case GameType.Ordinary:
                 reward_ball = GetOneBubbleAtPosition(Vector3.zero,Bubble.Type.Color14);
                break;
           default:
                 reward_ball = GetOneBubbleAtPosition(Vector3.zero, Bubble.Type.Color13);
                break;
       }

       SpriteRenderer reward_renderer= reward_ball.gameObject.GetComponent<SpriteRenderer>();
       reward_renderer.sortingOrder = 2;
        Hashtable hash = new Hashtable();
       Vector3[] path = new Vector3[4];
       path[0] = reward_ball.gameObject.transform.position;
      path[1] = new Vector3(reward_ball.gameObject.transform.position.x, reward_ball.gameObject.transform.position.y + 200, reward_ball.gameObject.transform.position.z);
       path[3]=GetShooterPosition();
       path[2] = new Vector3((path[0].x + path[3].x) / 2 + 130, (path[0].y + path[3].y) / 2, 0);
       hash.Add("path", path);
       hash.Add("time", 1.9f);
       hash.Add("easetype",iTween.EaseType.easeInBack);
       hash.Add("loopType", iTween.LoopType.none);
       hash.Add("oncomplete", "RewardBallComplete");
       hash.Add("oncompletetarget", this.gameObject);
       iTween.MoveTo(reward_ball.gameObject, hash);
    }
    //播放特殊棋子得动画结束回调
    void RewardBallComplete()
    {
        ball_is_move = true;

          Destroy(reward_ball.gameObject);
          Destroy(_shooter.gameObject);

          switch (Commondata.current_game_type)
          {
              case GameType.Ordinary:
                  _shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.Type.Color14);
                  break;
              default:
                  _shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.Type.Color13);
                  break;
          }
        iTween.MoveTo(_shooter.gameObject, iTween.Hash("y", _shooter.gameObject.transform.position.y + 20, "time", 0.2f, "looptype","pingpong"));
    }
    //重置顶部格子
    void resetTop()
    {
        if (Commondata.current_game_type == GameType.CollectChesses)//收集游戏的时候刷新顶部
        {
            for (int i = 0; i < top_markers.Count;i++ )
            {
                Bubble topBubble= _grid.Get(new Index(0,i));
                if (topBubble != null)
                {
                    top_markers[i].SetActive(false);
                }
                else 
                {
                    top_markers[i].SetActive(true);
                }
                 top_markers[i].transform.position=Misc.IndexToPosition(_boundRect, new Index(0,i));
               
            }
        }
    }
    //计算计算出总得交叉不规则盒子和棋子得行数大	第个格子
    void GetMax_Cross()
    {
        current_max_rows = 0;
        for (int i = 0; i < G.rows; i++)
        {
            for (int j = 0; j < G.cols; j++)
            {
                if (_visited[i, j])
                {
                    if (current_max_rows < i)
                        current_max_rows = i;
                }

            }
        }
        if (Commondata.current_game_addType == GameType.AddUnEqualStep2)
        {
            if (Singleton<CreateMesh>.Instance.boxGrid.MaxRow > -1)
            {
                current_max_rows = current_max_rows + Singleton<CreateMesh>.Instance.boxGrid.MaxRow + 5;
            }
        }
    }
    public void RemoveBubbles(List<Index> bubbles, RemoveType type)
    {
        updateWinNumber(bubbles);

        for (int i = 0; i < bubbles.Count; ++i)
        {
            Bubble bubble = _grid.Get(bubbles[i]);
            if (bubble == null)
                continue;
            if (bubble.type == Bubble.Type.Color51)//可以消除，只要和星星得坐标相同，就可以消除
            {
                SaveAnimalFriend(bubble, true);
                Destroy(_grid.Get(bubbles[i]).gameObject);
                _grid.Remove(bubbles[i]);
                continue;
            }
            else if (type != RemoveType.UnlinkRemoval && (bubble.type == Bubble.Type.Color55 || bubble.type == Bubble.Type.Color58))
            {
                RemoveMiddleFriend(bubbles[i]);
            }
            else if (type != RemoveType.UnlinkRemoval &&
                     (bubble.type == Bubble.Type.Color56 || bubble.type == Bubble.Type.Color57))
            {
                RemoveBigFriend(bubbles[i]);
            }
            else if ((bubble.type >= Bubble.Type.Color61) && (bubble.type <= Bubble.Type.Color68))
            {

                GameObject moveCloud = bubble.moveColudCh;

                if (moveCloud)
                {
                    moveCloud.transform.parent = null;
                    bubble.moveColudCh = null;
                    moveCloud.GetComponent<cloudMoveControl>().DestroySelf();
                    iTween.FadeTo(moveCloud, iTween.Hash("amount", 0, "time", 1.0f, "looptype", iTween.LoopType.none));
                }

            }
            else if (type != RemoveType.UnlinkRemoval &&
                    (bubble.type == Bubble.Type.Color69 || bubble.type == Bubble.Type.Color70 || bubble.type == Bubble.Type.Color71 || bubble.type == Bubble.Type.Color72))
            {
                RemoveBounce(bubbles[i]);  
            }
            else if (bubble.type == Bubble.Type.Color81 || bubble.type == Bubble.Type.Color82 || bubble.type == Bubble.Type.Color83 || bubble.type == Bubble.Type.Color84 || bubble.type == Bubble.Type.Color85 || bubble.type == Bubble.Type.Color86 || bubble.type == Bubble.Type.Color87 || bubble.type == Bubble.Type.Color88)
            {
                hingeNumber--;
                if (hingeNumber == 0)
                {
                    Singleton<CreateMesh>.Instance.dropAllBox();
                    Singleton<CreateMesh>.Instance.resetHinges();
                }
            }
            
				//恢复顶部可以发射棋子
            if(Commondata.current_game_type==GameType.CollectChesses)
            {
				if(bubbles[i].row==0)
				{
					StartCoroutine(showAfterRemove(bubble.gameObject.transform.position,0.06f*i));
				}

			}




            if (type == RemoveType.UnlinkRemoval)
            {
                if (!bubble.isRanged && (bubble.type == Bubble.Type.Color55 || bubble.type == Bubble.Type.Color56))
                {
                    bubble.isRanged = true;
                    setTargetCurNum(1);
                    
                    if (bubble.type == Bubble.Type.Color55)
                    {
                        SaveAnimalFriend(bubble,false,3);
                    }
                    else
                    {
                        SaveAnimalFriend(bubble,false,7);
                    }
                    Destroy(bubble.gameObject);
                    
                    _grid.Remove(bubbles[i]);
                    continue;
                }
                if ((bubble.type >= Bubble.Type.Color81) && (bubble.type <= Bubble.Type.Color88))
                {
                    Transform xuanzhuan = bubble.gameObject.transform.FindChild("Test2D3(Clone)");
                    if (xuanzhuan)
                    {
                        Destroy(xuanzhuan.gameObject);
                    }
                }
                if (bubble.type == Bubble.Type.Color57 || bubble.type == Bubble.Type.Color58 || bubble.type == Bubble.Type.Color70 || bubble.type == Bubble.Type.Color72)
                {
                    bubble.gameObject.GetComponent<SpriteRenderer>().material.color = endColor;
                }
                if (bubble.type == Bubble.Type.Color69 || bubble.type == Bubble.Type.Color71)
                {
                    Destroy(bubble.gameObject);
                }

                FallEffect fallEffect = bubble.gameObject.AddComponent<FallEffect>();
                fallEffect.initialAngle = 0;
                if (i == 0)
                    fallEffect.initialAngle = 15;

                else if (i == bubbles.Count - 1)
                    fallEffect.initialAngle = 165;
                else
                    fallEffect.initialAngle = UnityEngine.Random.Range(15f, 175f);
                fallEffect.initialVelocity = UnityEngine.Random.Range(100f, 500f);
            }
            else if (type == RemoveType.Simple)
            {
                if (bubbles.Count <= 4)
                    bubble.BeginRemove(i * 0.05f,boom0);
                else if (bubbles.Count <= 6)
                    bubble.BeginRemove(i * 0.05f,boom1);
                else if (bubbles.Count <= 8)
                    bubble.BeginRemove(i * 0.05f,boom2);
                else
                {
                  bubble.BeginRemove(i * 0.05f, boom3);
                }
            }
            else if (bubbles.Count <= 4)
                bubble.BeginRemove(i * 0.05f,boom0);
            else if (bubbles.Count <= 6)
                bubble.BeginRemove(i * 0.05f,boom1);
            else if (bubbles.Count <= 8)
                bubble.BeginRemove(i * 0.05f,boom2);
            else
            {
                bubble.BeginRemove(i * 0.05f, boom3);
            }
            _grid.Remove(bubbles[i]);
        }
    }
	//消除后再出现棋子
	IEnumerator showAfterRemove(Vector3 position,float time)
	{
		yield return new WaitForSeconds(time);
		GameObject saveAni_dog = UnityEngine.Object.Instantiate(SavaAnimation_dogbone2);
		saveAni_dog.SetActive(true);
		saveAni_dog.transform.position = position;
		iTween.MoveTo(saveAni_dog, iTween.Hash("x", SavaAnimationEndPos.position.x, "y", SavaAnimationEndPos.position.y,
			"time", 1.5f, "easetype", "easeInOutSine", "oncomplete", "BallComeplete", "oncompletetarget", this.gameObject));
		Destroy(saveAni_dog, 1.5f);
		
	}
	void BallComeplete()
	{
      Singleton<AudioManager>.Instance.PlaySound(moveToPoint);
	}
    /// <summary>
    /// 计算小兔子等怪物得移动轨迹
    /// </summary>
    void SaveAnimalFriend(Bubble b,bool isScale=false,int type=1)
    {
        float dt=0;
        if (b)
        {
            if (isScale)
            {
                b.transform.localScale = new Vector3(0, 0, 0);
            }
           
            
                
            if (type == 1)
            {
                dt=1.8f;
                saveAni = UnityEngine.Object.Instantiate(SavaAnimation);
            }
            else if (type == 3)
            {
                dt=1.9f;
                saveAni = UnityEngine.Object.Instantiate(SaveThreePrefab);
            }
            else if(type == 7)
            {
                dt=2f;
                saveAni = UnityEngine.Object.Instantiate(SaveSevenPrefab);
            }
            
            path_savedog[0] = b.transform.position;
            path_savedog[0].z = -2;
            path_savedog[1] = SavaAnimationEndPos.position;
            path_savedog[1].z = -2;
            Hashtable hash = new Hashtable();
            hash.Add("path", path_savedog);
            hash.Add("time",dt);
            hash.Add("orienttopath", false);
            hash.Add("easetype", "easeInOutSine");

            iTween.MoveTo(saveAni, hash);

            iTween.ScaleTo(saveAni, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f),
               "easetype", "easeInOutSine", "time", 1.2f));
            iTween.ScaleTo(saveAni, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f),
               "delay", 1.5, "easetype", "easeInOutSine", "time", 0.4f, "oncomplete", "BallComeplete", "oncompletetarget", this.gameObject));
            
        }

    }
    //和周围对应棋子一起销毁掉
    void RemoveMiddleFriend(Index indexOfb)
    {
        Bubble b1 = _grid.Get(indexOfb);
        if (b1 != null && b1.type == Bubble.Type.Color58 && !b1.isRanged)
        {
            b1.isRanged = true;
            List<Index> partners = GetRangeOfMiddleFriend(indexOfb, false);
            for (int i = 0; i < partners.Count; ++i)
            {
                Bubble bx = _grid.Get(partners[i]);
                if (bx != null && bx.type == Bubble.Type.Color58)
                {
                    Destroy(bx.gameObject);
                    _grid.Remove(partners[i]);
                }
                else if (bx != null && bx.type == Bubble.Type.Color55)
                {
                    Singleton<AudioManager>.Instance.PlaySound(savedog);
                    SaveAnimalFriend(bx, false, 3);
                    setTargetCurNum(1);
                    Destroy(bx.gameObject);
                    _grid.Remove(partners[i]);
                }
            }
            Destroy(b1.gameObject);
            _grid.Remove(indexOfb);
        }
        else if (b1 != null && b1.type == Bubble.Type.Color55 && !b1.isRanged)
        {
            b1.isRanged = true;
            List<Index> partners = GetRangeOfMiddleFriend(indexOfb, true);
            for (int i = 0; i < partners.Count; ++i)
            {
                Bubble bx = _grid.Get(partners[i]);
                if (bx != null && bx.type == Bubble.Type.Color58)
                {
                    Destroy(bx.gameObject);
                    _grid.Remove(partners[i]);
                }
            }
            Singleton<AudioManager>.Instance.PlaySound(savedog);
            SaveAnimalFriend(b1, false, 3);
            setTargetCurNum(1);
            Destroy(b1.gameObject);

            _grid.Remove(indexOfb);
        }
     }
    //和周围对应棋子一起销毁掉
    void RemoveBigFriend(Index indexOfb)
    {
        Bubble b1 = _grid.Get(indexOfb);
        if (b1 != null && b1.type == Bubble.Type.Color57 && !b1.isRanged)
        {
            b1.isRanged = true;
            List<Index> neighbours = GetRange(indexOfb);
            for (int i = 0; i < neighbours.Count; ++i)
            {
                Bubble bx = _grid.Get(neighbours[i]);
                if (bx != null && bx.type == Bubble.Type.Color56 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Singleton<AudioManager>.Instance.PlaySound(savedog);
                    SaveAnimalFriend(b1, false, 7);
                    setTargetCurNum(1);
                    Destroy(bx.gameObject);
                    _grid.Remove(neighbours[i]);
                    indexOfb = neighbours[i];
                    neighbours.Clear();
                    neighbours = GetRange(indexOfb);
                    break;
                }
            }
            for (int i = 0; i < neighbours.Count; ++i)
            {
                Bubble bx = _grid.Get(neighbours[i]);
                if (bx != null && bx.type == Bubble.Type.Color57 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(neighbours[i]);
                }
            }
        }
        else if (b1 != null && b1.type == Bubble.Type.Color56 && !b1.isRanged)
        {
            b1.isRanged = true;
            List<Index> neighbours = GetRange(indexOfb);
            for (int i = 0; i < neighbours.Count; ++i)
            {
                Bubble bx = _grid.Get(neighbours[i]);
                if (bx != null && bx.type == Bubble.Type.Color57 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(neighbours[i]);
                }
            }
            setTargetCurNum(1);
            Singleton<AudioManager>.Instance.PlaySound(savedog);
            SaveAnimalFriend(b1, false, 7);
            Destroy(b1.gameObject);
            
            _grid.Remove(indexOfb);
        }
    }
    //和周围对应棋子一起销毁掉
    void RemoveBounce(Index indexOfb)
    {
        Bubble b1 = _grid.Get(indexOfb);
        if (b1 == null)
        {
            return;
        }
        if (b1.type == Bubble.Type.Color69)//下左
        {
            if (indexOfb.row % 2 == 0)
            {
                Bubble bx = _grid.Get(indexOfb.row - 1, indexOfb.col - 1);
                if (bx != null && bx.type == Bubble.Type.Color70 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row - 1, indexOfb.col - 1);
                }
            }
            else
            {
                Bubble bx = _grid.Get(indexOfb.row - 1, indexOfb.col);
                if (bx != null && bx.type == Bubble.Type.Color70 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row - 1, indexOfb.col);
                }
            }
        }
        else if (b1.type == Bubble.Type.Color70)//上右
        {
            if (indexOfb.row % 2 == 0)
            {
                Bubble bx = _grid.Get(indexOfb.row + 1, indexOfb.col);
                if (bx != null && bx.type == Bubble.Type.Color69 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row + 1, indexOfb.col);
                }
            }
            else
            {
                Bubble bx = _grid.Get(indexOfb.row + 1, indexOfb.col + 1);
                if (bx != null && bx.type == Bubble.Type.Color69 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row + 1, indexOfb.col + 1);
                }
            }
        }
        else if(b1.type == Bubble.Type.Color71)//下右
        {
            if (indexOfb.row % 2 == 0)
            {
                Bubble bx = _grid.Get(indexOfb.row - 1, indexOfb.col);
                if (bx != null && bx.type == Bubble.Type.Color72 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row - 1, indexOfb.col);
                }
            }
            else
            {
                Bubble bx = _grid.Get(indexOfb.row - 1, indexOfb.col + 1);
                if (bx != null && bx.type == Bubble.Type.Color72 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row - 1, indexOfb.col + 1);
                }
            }
        }
        else if(b1.type == Bubble.Type.Color72)//上左
        {
            if (indexOfb.row % 2 == 0)
            {
                Bubble bx = _grid.Get(indexOfb.row + 1, indexOfb.col - 1);
                if (bx != null && bx.type == Bubble.Type.Color71 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row + 1, indexOfb.col - 1);
                }
            }
            else
            {
                Bubble bx = _grid.Get(indexOfb.row + 1, indexOfb.col);
                if (bx != null && bx.type == Bubble.Type.Color71 && !bx.isRanged)
                {
                    bx.isRanged = true;
                    Destroy(bx.gameObject);
                    _grid.Remove(indexOfb.row + 1, indexOfb.col);
                }
            }
        }
    }
    void updateWinNumber(List<Index> bubbles)
    {
        
        if (Commondata.current_game_type == GameType.CollectChesses)//收集
        {
            int emptyTopCount = 0;
            for (int i = 0; i < G.cols; i++)
            {
                Bubble topBubble = _grid.Get(new Index(0, i));
                // A top cell in the list being removed counts as empty already.
                if (topBubble == null || bubbles.Exists(b => b.row == 0 && b.col == i))
                {
                    emptyTopCount++;
                }
            }
                Target_current_number = emptyTopCount;
                setTargetCurNum(0);//收集排顶部花移除后减数
        }
        if (Commondata.current_game_type == GameType.SaveMonster)
        {
            for (int i = 0; i < bubbles.Count; ++i)
            {
                Bubble bubble = _grid.Get(bubbles[i]);
                if (bubble == null)
                    continue;
                if (bubble.type == Bubble.Type.Color51)//可以消除，只要和星星得坐标相同，就可以消除
                {
					setTargetCurNum(1);
                    Singleton<AudioManager>.Instance.PlaySound(savedog);
                }
            }
        }
        if (Commondata.current_game_type == GameType.DropTheStones)
        { 
                 for (int i = 0; i < bubbles.Count; ++i)
                 {
                     Bubble bubble = _grid.Get(bubbles[i]);
                     if (bubble == null)
                         continue;
                     if (bubble.type ==Bubble.Type.Color53)//可以消除，只要和星星得坐标相同，就可以消除
                     {
						 setTargetCurNum(1);
                         Singleton<AudioManager>.Instance.PlaySound(dropMonster);
                     }
                 }
        }

    }

	//更新显示收集信息
	public  void setTargetCurNum(int amount)
	{
		Target_current_number += amount;

		n_change.ChangeNumLabel();
	}

	public int getTargetCurNum()
	{
		
		return Target_current_number;
	}
	//棋子消除动画
	public void AddBullBoomEffect(Bubble.Type type, Vector3 position)
    {
		switch (type)
		{
		    case Bubble.Type.Color1:
		    case Bubble.Type.Color2:
		    case Bubble.Type.Color3:
		    case Bubble.Type.Color4:
		    case Bubble.Type.Color5:
		    case Bubble.Type.Color6:
		    case Bubble.Type.Color7:
		    case Bubble.Type.Color8:
                 createEffect(G.effect_boom2, position);//普通棋子得消除
                break;
            case Bubble.Type.Color11:
				  Singleton<AudioManager>.Instance.PlaySound(cleanball);
    				break;
            case Bubble.Type.Color12:
                   Singleton<AudioManager>.Instance.PlaySound(clourball);
    				break;
            case Bubble.Type.Color21:
            case Bubble.Type.Color22:
            case Bubble.Type.Color23:
            case Bubble.Type.Color24:
            case Bubble.Type.Color25:
            case Bubble.Type.Color26:
            case Bubble.Type.Color27:
            case Bubble.Type.Color28:
                Singleton<AudioManager>.Instance.PlaySound(boom_covering);
                createEffect(G.effect_Cover, position);
    				break;
            case Bubble.Type.Color31:
				 createEffect(G.effect_boom2, position);
   				break;
            case Bubble.Type.Color32:
				 createEffect (G.effect_boom2, position);
                  Singleton<AudioManager>.Instance.PlaySound(boom_vortext);
   				break;
            case Bubble.Type.Color33:
				 createEffect (G.effect_changeColorBull, position);
                 Singleton<AudioManager>.Instance.PlaySound(boom_turncolor);
   				break;
            case Bubble.Type.Color34:
				 createEffect (G.effect_boom3, position);
                  Singleton<AudioManager>.Instance.PlaySound(boom_blast);
   					break;
            case Bubble.Type.Color35:
				createEffect (G.effect_Lightning, position);
                Singleton<AudioManager>.Instance.PlaySound(boom_transverse);
						break;
            case Bubble.Type.Color36:
				 createEffect (G.effect_addBull, position);
                 Singleton<AudioManager>.Instance.PlaySound(boom_bubbleball);
   					break;
            case Bubble.Type.Color37:
				 createEffect (G.effect_binboom, position);
                 Singleton<AudioManager>.Instance.PlaySound(boom_ice);
   					break;
            case Bubble.Type.Color38:
				 createEffect (G.effect_xueboom, position);
                 Singleton<AudioManager>.Instance.PlaySound(boom_snow);
   					break;
            case Bubble.Type.Color39:
				 createEffect (G.effect_zengjiabushuboom, position);
                 Singleton<AudioManager>.Instance.PlaySound(boom_zengjia);
   					break;
            case Bubble.Type.Color40:
				 createEffect (G.effect_jianshaobushuboom, position);
                  Singleton<AudioManager>.Instance.PlaySound(boom_jianshao);
   					break;
            case Bubble.Type.Color51:
				 createEffect (G.effect_boom2, position);
   					break;
            case Bubble.Type.Color52:
				 createEffect (G.effect_boom2, position);
   					break;

		}

	}
	
 
  

}
