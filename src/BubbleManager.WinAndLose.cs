/*
 * Decides what happens after a shot and at the end of a level, for each game mode. OnChain and
 * OnUnlink score matched and dropped bubbles and keep a combo counter in Commondata; those scores
 * drive the star sounds and the star rating. WinOrLose checks the win and lose conditions for the
 * current GameType. A win runs winCallback, which schedules showNext0 through showNext3 with
 * Invoke: a flash and drop, then shooting the remaining bubbles, then fireworks, and last the
 * saved result and win panel. A loss opens a panel offering more time or bubbles, which
 * resetbuyTimeData or resetbuyBallData grants, while CancerPlayBuy shows the final lose panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泡泡管理类
/// 负责泡泡的发射，移动检测，连接检测等一系列的错综复杂的计算
///
/// </summary>
public partial class BubbleManager : MonoBehaviour
{
    /// <summary>
    /// 移动云彩
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator CheckMoveCloud(Index index)
    {
        // The half-second wait happens before the grid lookup, so the bubble at index may have
        // been removed meanwhile; the null check ends the coroutine in that case.
        yield return new WaitForSeconds(0.5f);
        Bubble bull = _grid.Get(index);
        if (bull == null)
        {
            yield break;
        }
        GameObject moveCloudTemp = bull.moveColudCh;
        if (moveCloudTemp != null)
        {
            // With lives left the cloud hops to another bubble and uses up one life; at zero lives
            // it is detached and faded out.
            if (moveCloudTemp.GetComponent<cloudMoveControl>().lives > 0)
            {
                // The hit bubble's reference is cleared before reparenting, so only the receiving
                // bubble points at the cloud afterwards.
                bull.moveColudCh = null;
                moveCloudTemp.GetComponent<cloudMoveControl>().lives--;
                List<Bubble> ListMove = _grid.GetAllBubbleCanMoveTo();
                // Random.Range with int bounds excludes the maximum, so the target is one of the
                // first seven bubbles in the list, or of all of them when fewer than seven. With
                // 12 candidates the index is 0 to 6; with 4 candidates it is 0 to 3.
                int ranGetPositionNum = Random.Range(0, ListMove.Count - 7 >= 0 ? 7 : ListMove.Count);
                Bubble one = ListMove[ranGetPositionNum];
                moveCloudTemp.transform.parent = one.transform;
                one.moveColudCh = moveCloudTemp;
                // The receiving bubble's type is shifted by EditType while it carries the cloud;
                // EditTypeOfBubble later undoes the same shift on the bubble that lost it.
                one.type += EditType;
                Vector3 bullTemp = bull.transform.position;
                Vector3 oneTemp = one.transform.position;
                // The two control points lie at 3/8 and 5/8 of the horizontal distance, and at 1/8
                // and 7/8 of the vertical one, which bends the path into an S. From (0,0) to
                // (80,160) they are (30,20) and (50,140).
                float cal1ax = bullTemp.x + (oneTemp.x - bullTemp.x) * 3 / 8;
                float cal1ay = bullTemp.y + (oneTemp.y - bullTemp.y) / 8;
                float cal2ax = bullTemp.x + (oneTemp.x - bullTemp.x) * 5 / 8;
                float cal2ay = bullTemp.y + (oneTemp.y - bullTemp.y) * 7 / 8;
                // When the horizontal or vertical distance is about zero, both control points are
                // pushed 10 units on that axis so the path still bends instead of running
                // straight.
                if (Mathf.Approximately(cal1ax, bullTemp.x))
                {
                    cal1ax += 10;
                    cal2ax += 10;
                }
                if (Mathf.Approximately(cal1ay, bullTemp.y))
                {
                    cal1ay += 10;
                    cal2ay += 10;
                }
                Vector3[] path_moveto = new Vector3[4];
                path_moveto[0] = bullTemp;
                path_moveto[1].Set(cal1ax, cal1ay, 2);
                path_moveto[2].Set(cal2ax, cal2ay, 2);
                path_moveto[3] = oneTemp;
                // The tween runs on world positions over 0.6 seconds; its completion callback goes
                // to this object and receives the cloud, so onMoveCloudEnd can snap it into place.
                iTween.MoveTo(moveCloudTemp, iTween.Hash("path", path_moveto, "easetype", iTween.EaseType.linear, "time", 0.6f, "islocal", false, "oncomplete", "onMoveCloudEnd", "oncompleteparams", moveCloudTemp, "oncompletetarget", this.gameObject));
            }
            else
            {
                bull.moveColudCh = null;
                moveCloudTemp.transform.parent = null;
                moveCloudTemp.GetComponent<cloudMoveControl>().DestroySelf();
                iTween.FadeTo(moveCloudTemp, iTween.Hash("amount", 0, "time", 1f, "looptype", iTween.LoopType.none));
            }
            // The hit bubble has lost its cloud either way, so EditType is taken off its type; a
            // bubble without a cloud keeps its type.
            StartCoroutine(EditTypeOfBubble(bull));
        }
    }
    /// <summary>
    /// 编辑当前碰撞到的泡泡类型
    /// </summary>
    /// <param name="bull"></param>
    /// <returns></returns>
    IEnumerator EditTypeOfBubble(Bubble bull)
    {
        yield return new WaitForSeconds(0.7f);
        // The wait is 0.7 seconds, a little longer than the 0.6-second cloud tween started
        // alongside it, before the bubble's type is reverted.
        bull.type -= EditType;
    }
    /// <summary>
    /// 移动完成回调
    /// </summary>
    /// <param name="moveCloud"></param>
    void onMoveCloudEnd(GameObject moveCloud)
    {
        // The cloud is already parented to the receiving bubble, so zeroing its local position
        // centres it exactly on that bubble once the path ends.
        moveCloud.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 泡泡连接
    /// </summary>
    /// <param name="index"></param>
    void OnChain(Index index)
    {
        // A null chain from GetChain ends the method with no score, combo or sound change.
        List<Index> chain = GetChain(index);
        if (chain == null) return;

        if (chain.Count >= 3)//如果大于等于三个，就可以移除当前泡泡
        {
            // The combo count rises by one per successful chain, and the cap of 9 keeps it a valid
            // index into the G scoring tables used below.
            if (Commondata.Combo_number < 9)
            {
                Commondata.Combo_number++;
            }
            // Reaching 5 grants the reward (only from level 3 up) and resets the combo to 0 within
            // the same call. The scoring below then reads index 0. For example, with combo 4 and a
            // three-bubble chain, the combo becomes 5, drops to 0, and the score is three times
            // G.destroy_fraction[0] plus G.additional_reward[0].
            if (Commondata.Combo_number == 5)
            {
                if (Commondata.level_number >= 3)
                {
                    Commondata.Combo_RewardBull = 1;
                    Singleton<GameDataManager>.Instance.setBatterNumber();
                    Singleton<PushUserData>.Instance.RewardBubbles();
                }
                Commondata.Combo_number = 0;
                if (Commondata.current_game_type == GameType.RoundedFlags)
                {
                    // The monster object is looked up by the name "naodai" each time, so that
                    // object must exist in these two modes or GetComponent is called on null.
                    GameObject NaoDai = GameObject.Find("naodai");
                    RotateMonster = NaoDai.GetComponent<BigMonsterAnimMashineController>();
                    RotateMonster.scared();
                }
                else if (Commondata.current_game_type == GameType.BottonChance)
                {
                    GameObject NaoDai = GameObject.Find("naodai");
                    DropMonster = NaoDai.GetComponent<MonsterAnimMashineController>();
                    DropMonster.scared();
                }
            }
            // The sound is picked from the combo after any reset, so a chain that reset the combo
            // to 0 plays none of these three.
            if (Commondata.Combo_number == 3)
            {
                Singleton<AudioManager>.Instance.PlaySound(cool);
            }
            else if (Commondata.Combo_number == 4)
            {
                Singleton<AudioManager>.Instance.PlaySound(good);
            }
            else if (Commondata.Combo_number > 4)
            {
                Singleton<AudioManager>.Instance.PlaySound(greate);
            }
            //如果当前泡泡被包裹着，则移除包裹
            for (int i = 0; i < chain.Count; i++)
            {
                CheckbundleBull(chain[i]);
            }

            RemoveBubbles(chain, RemoveType.ChainRemoval);
            // Each removed bubble adds G.destroy_fraction for the current combo. A single
            // G.additional_reward for that combo is then added once per chain. A four-bubble chain
            // at combo 2 earns 4 × destroy_fraction[2] + additional_reward[2].
            for (int i = 0; i < chain.Count; i++)
            {
                ChangeFraction(G.destroy_fraction[Commondata.Combo_number]);
            }
            ChangeFraction(G.additional_reward[Commondata.Combo_number]);
            // ChangeFraction only moves the progress bar, so the score label is refreshed here by
            // hand.
            levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
        }
        else //播放粘住音效和动画
        {
            // A miss after a combo of 4 or more makes the monster react in the two monster modes.
            // Any miss then resets the combo to 0.
            if (Commondata.current_game_type == GameType.RoundedFlags && Commondata.Combo_number >= 4)
            {
                GameObject NaoDai = GameObject.Find("naodai");
                RotateMonster = NaoDai.GetComponent<BigMonsterAnimMashineController>();
                RotateMonster.happy();
            }
            else if (Commondata.current_game_type == GameType.BottonChance && Commondata.Combo_number >= 4)
            {
                GameObject NaoDai = GameObject.Find("naodai");
                DropMonster = NaoDai.GetComponent<MonsterAnimMashineController>();
                DropMonster.happy();
            }
            Commondata.Combo_number = 0;
            BullShake(index);
            Singleton<AudioManager>.Instance.PlaySound(stickClip);
        }
    }
    /// <summary>
    /// 泡泡自身伺服动画
    /// </summary>
    /// <param name="index"></param>
    private void BullShake(Index index)
    {
        // Rounded-flag levels use the grid's rotating shake variant; every other mode uses the
        // plain shake. Both are bounded by _boundRect.
        if (Commondata.current_game_type == GameType.RoundedFlags)  //收集金币关卡
        {
            _grid.BullShakeRotate(index, _boundRect);
        }
        else
        {
            _grid.BullShake(index, _boundRect);
        }
    }

    /// <summary>
    /// 泡泡散开
    /// </summary>
    /// <param name="index"></param>
    private void OnUnlink(Index index)
    {
        List<Index> chain;
        // Rounded-flag levels search for bubbles cut loose with the rotating variant; other modes
        // use GetUnlinked.
        if (Commondata.current_game_type == GameType.RoundedFlags)
        {
            chain = GetUnlinkedRotate();
        }
        else
        {
            chain = GetUnlinked();
        }
        // Effects tied to the moving bubbles are checked while they are still on the grid, before
        // RemoveBubbles takes them off.
        CheckEffectByMoveBall(chain);
        RemoveBubbles(chain, RemoveType.UnlinkRemoval);
        for (int i = 0; i < chain.Count; i++)
        {
            // Every dropped bubble is worth G.drops_fraction at the current combo, so the same
            // drop scores more during a combo.
            ChangeFraction(G.drops_fraction[Commondata.Combo_number]);
            levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    void WinOrLose()
    {
        // Only the highest band the score is in is tested on each call. Each star_can flag lets
        // its star sound play once. With max 3000, a score of 2100 is in the two-thirds band and
        // plays the sound only if star_can_2 is still true.
        float score = Commondata.current_Fraction;
        float max = Commondata.max_Fraction;
        if (score >= max)
        {
            if (star_can_3)
            {
                Singleton<AudioManager>.Instance.PlaySound(mainscenegetstar);
                star_can_3 = false;
            }
        }
        else if (score >= max * 2.0f / 3.0f)
        {
            if (star_can_2)
            {
                Singleton<AudioManager>.Instance.PlaySound(mainscenegetstar);
                star_can_2 = false;
            }
        }
        else if (score >= max / 3.0f && star_can_1)
        {
            Singleton<AudioManager>.Instance.PlaySound(mainscenegetstar);
            star_can_1 = false;
        }
        // Game types not listed fall to default and are never checked for a win or loss here.
        switch (Commondata.current_game_type)
        {
            case GameType.Ordinary:
                winorlose_one();
                break;
            case GameType.CollectChesses:
                winorlose_two();
                break;
            case GameType.SaveMonster:
                winorlose_three();
                break;
            case GameType.RoundedFlags:
                winorlose_four();
                break;
            case GameType.BottonChance:
                winorlose_five();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 时间类型成功失败的判断
    /// </summary>
    private void winorlose_one()
    {
        // The timers in these checks add Time.deltaTime, so they measure seconds only when the
        // check runs once per frame.
        Target_current_time += Time.deltaTime;
        // Once a full second has gathered, the timer restarts at 0 and the elapsed count is copied
        // to Commondata.current_game_time, which shooterAllBull later reads.
        if (Target_current_time >= 1)
        {
            setTargetCurNum(1);
            Target_current_time = 0;
            Commondata.current_game_time = Target_current_number;
            // The countdown sound plays on each of the last ten seconds. With Target_quantity 60
            // it starts when 50 seconds have passed.
            if ((Target_quantity - Target_current_number) <= 10)
            {
                Singleton<AudioManager>.Instance.PlaySound(daojishi);
            }
        }
        // An empty grid is checked before the time limit, so clearing the board on the frame time
        // runs out still counts as a win.
        if (_grid.Count == 0)
        {
            winCallback();
            return;
        }
        if (Target_current_number >= Target_quantity)
        {
            Singleton<AudioManager>.Instance.PlaySound(timeover);
            loseCallback();
            return;
        }
    }

    /// <summary>
    /// 移除消除目标类关卡成功失败判断
    /// </summary>
    private void winorlose_two()
    {
        // Reaching the target count or emptying the grid wins. The lose check runs only when
        // neither holds.
        if (Target_current_number >= Target_quantity)
        {
            winCallback();
            return;
        }
        if (_grid.Count == 0)
        {
            winCallback();
            return;
        }
        // A loss needs no shots left and neither the loaded nor the next bubble present, so a
        // bubble still in flight or queued delays it. lose_wait_time must then pass 1.2 seconds
        // before the lose panel opens.
        if (Commondata.current_bull_number <= 0 && _shooter == null && _next == null)
        {
            lose_wait_time += Time.deltaTime;
            if (lose_wait_time > 1.2f)
            {
                lose_wait_time = 0;
                loseCallback();
            }
            return;
        }
    }

    /// <summary>
    /// 得分点关卡成功失败判断
    /// </summary>
    private void winorlose_three()
    {
        // Same rules as winorlose_two: the target count or an empty grid wins, and running out of
        // bubbles loses after a 1.2-second grace.
        if (Target_current_number >= Target_quantity)
        {
            winCallback();
            return;
        }
        if (_grid.Count == 0)
        {
            winCallback();
            return;
        }

        if (Commondata.current_bull_number <= 0 && _shooter == null && _next == null)
        {
            lose_wait_time += Time.deltaTime;
            if (lose_wait_time > 1.2f)
            {
                lose_wait_time = 0;
                loseCallback();
            }
            return;
        }
    }

    /// <summary>
    /// 消除星星关卡成功失败判断
    /// </summary>
    private void winorlose_four()
    {
        // This mode counts as won once at most one item is left on the grid rather than none.
        if (_grid.Count <= 1)
        {
            Singleton<AudioManager>.Instance.PlaySound(dropMonster);
            // win_type4 only waits one second, and starting it does not hold back winCallback,
            // which runs at once.
            StartCoroutine("win_type4");
            winCallback();
            return;
        }
        if (Commondata.current_bull_number <= 0 && _shooter == null && _next == null)
        {
            lose_wait_time += Time.deltaTime;
            if (lose_wait_time > 1.2f)
            {
                lose_wait_time = 0;
                loseCallback();
            }
            return;
        }
    }

    /// <summary>
    /// 消除物品类关卡成功失败判断
    /// </summary>
    private void winorlose_five()
    {
        // Here only the target count wins; an empty grid is not checked. The lose grace period is
        // 2 seconds instead of 1.2.
        if (Target_current_number >= Target_quantity)
        {
            winCallback();
            return;
        }
        if (Commondata.current_bull_number <= 0 && _shooter == null && _next == null)
        {
            lose_wait_time += Time.deltaTime;
            if (lose_wait_time > 2f)
            {
                lose_wait_time = 0;
                loseCallback();
            }
            return;
        }
    }

    IEnumerator win_type4()
    {
        yield return new WaitForSeconds(1f);
    }


    /// <summary>
    /// 更改时间关卡广告购买金币数
    /// </summary>
    public void resetbuyTimeData()
    {
        // Resetting the elapsed count to 0 and the limit to 20 gives 20 more seconds.
        // Commondata.current_target_quantity is kept equal so that shooterAllBull computes
        // leftover time from the new limit.
        DestroyAdsView();
        Target_current_number = 0;//重置当前时间到0
        Target_quantity = 20;
        Commondata.current_target_quantity = 20;
        Commondata.time_model_show = true;
    }

    /// <summary>
    /// 更改移除数量关卡广告购买泡泡个数
    /// </summary>
    public void resetbuyBallData()
    {
        DestroyAdsView();
        // The shot count is set to 5, not added to, and LoadShooterBubble reloads the shooter so
        // the lose condition no longer holds.
        Commondata.current_bull_number = 5;
        LoadShooterBubble();
    }

    /// <summary>
    /// 完成回调
    /// </summary>
    private void winCallback()
    {
        // Win timing depends on the mode. Rounded flags use 0, 3.5, 6 and 9 seconds; ordinary
        // (timed) levels use 0, 0.5, 4 and 7; all others use 0, 4.5, 10 and 13. The methods are
        // named by string, so renaming showNext0 to showNext3 would silently stop them from
        // running.
        iswinorlose = true;
        if (Commondata.current_game_type == GameType.RoundedFlags)
        {
            Invoke("showNext0", 0f);
            Invoke("showNext1", 3.5f);
            Invoke("showNext2", 6.0f);
            Invoke("showNext3", 9f);
        }
        else if (Commondata.current_game_type == GameType.Ordinary)
        {
            Invoke("showNext0", 0f);
            Invoke("showNext1", 0.5f);
            Invoke("showNext2", 4f);
            Invoke("showNext3", 7f);
        }
        else
        {
            Invoke("showNext0", 0f);
            Invoke("showNext1", 4.5f);
            Invoke("showNext2", 10f);
            Invoke("showNext3", 13f);
        }
        Singleton<AudioManager>.Instance.PlaySound(win);
        Singleton<AudioManager>.Instance.PauseMusic();
        Commondata.LevelLoaded = false;

        Singleton<PushUserData>.Instance.ShootBubbles();
        Singleton<PushUserData>.Instance.ClickExchangeButton();
    }

    private void showNext0()
    {
        // The white flash prefab lives for only 0.1 seconds.
        GameObject flash = (GameObject)Instantiate(winWhitePrefab, new Vector3(0, 0, 10), Quaternion.identity);
        flash.SetActive(true);
        Destroy(flash, 0.1f);

        // Both flags are set before the bubbles drop, and the dropped bubbles still add
        // G.bull_fraction each to the score shown on the win panel later.
        Commondata.game_is_pause = true;
        Commondata.game_is_end = true;
        Singleton<AudioManager>.Instance.PlayMusic(win_end_bg, 1.0f);
        DropAllBull();
        sprite_animation.Shoot_win();
        if (Commondata.current_game_type == GameType.CollectChesses)
        {
            if (top_markers.Count > 0)
            {
                for (int i = 0; i < top_markers.Count; i++)
                {
                    top_markers[i].SetActive(true);
                }

            }
            StartCoroutine(GameCompleteFireworkChain());
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    private void showNext1()
    {
        showAds();
        if (Commondata.current_game_type == GameType.CollectChesses)
        {
            if (top_markers.Count > 0)
            {
                for (int i = 0; i < top_markers.Count; i++)
                {
                    // The top markers shrink one after another, 0.15 seconds apart, so the fourth
                    // marker (i = 3) starts 0.45 seconds after the first.
                    StartCoroutine(TopBallAnimation(top_markers[i], i * 0.15f));
                }
            }
        }
        shooterAllBull();
    }

    IEnumerator TopBallAnimation(GameObject topBall, float wait)
    {
        yield return new WaitForSeconds(wait);

        // Each marker needs a TweenScale component; it is reconfigured to shrink from full size to
        // zero over 0.8 seconds, played once.
        TweenScale scal = topBall.GetComponent<TweenScale>();
        scal.from = new Vector3(1, 1, 1);
        scal.to = new Vector3(0, 0, 0);
        scal.duration = 0.8f;
        scal.style = UITweener.Style.Once;
        scal.PlayForward();
    }

    private void showNext2()
    {
        Singleton<AudioManager>.Instance.PlaySound(winhecai);
        // Fireworks repeat every half second until showNext3 cancels them. In rounded-flag levels
        // that gap is 3 seconds, about six bursts.
        this.InvokeRepeating("randomPlayFireWord", 0f, 0.5f);
    }

    private void showNext3()
    {
        CancelInvoke("randomPlayFireWord");
        // Manipulationdata must run before the labels are filled, because it computes
        // Commondata.current_level_add_coin, which the reward label shows.
        Manipulationdata();
        Commondata.game_save_data = true;
        planwin.SetActive(true);
        LabelRewardNum.GetComponent<UILabel>().text = Commondata.current_level_add_coin.ToString();
        Labelscore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
        Commondata.UI_win_isvisible = true;
        planbg.SetActive(true);
        //显示插页广告
        if (IsInterstisialsAdReady && !Commondata.isAdsShowed)
        {
            // The interstitial is shown only when one is ready and Commondata.isAdsShowed is
            // false.
            DestroyAdsView();
            GoogleMobileAd.ShowInterstitialAd();
            Commondata.isAdsShowed = false;
        }
    }

    private void randomPlayFireWord()
    {
        int[] fireworkEffects = new int[4] {   G.effect_firework_blue, 
                                        G.effect_firework_orange, 
                                        G.effect_firework_green, 
                                        G.effect_firework_red
                                     };
        // The effect colour and the anchor are drawn separately, each from 0 to 3 because the
        // integer upper bound is excluded, giving 16 possible pairs.
        int ran = Random.Range(0, 4);
        // The four anchors are found by name on every burst, so objects named FireWork1 to
        // FireWork4 must exist in the scene or .gameObject is read on null.
        Vector3 fireWork1 = GameObject.Find("FireWork1").gameObject.transform.position;
        Vector3 fireWork2 = GameObject.Find("FireWork2").gameObject.transform.position;
        Vector3 fireWork3 = GameObject.Find("FireWork3").gameObject.transform.position;
        Vector3 fireWork4 = GameObject.Find("FireWork4").gameObject.transform.position;
        Vector3[] FireWorkPosition = new Vector3[] { fireWork1, fireWork2, fireWork3, fireWork4 };
        int ranPosition = Random.Range(0, 4);
        createEffect(fireworkEffects[ran], FireWorkPosition[ranPosition]);
        Singleton<AudioManager>.Instance.PlaySound(winflower);
    }

    IEnumerator GameCompleteFireworkChain()
    {
        int[] fireworks = new int[] {   G.effect_small_firework1,
                                        G.effect_small_firework2,
                                        G.effect_small_firework3,
                                        G.effect_small_firework4,
                                        G.effect_small_firework1
                                    };
        Vector3 fireWork1 = GameObject.Find("FireworkChani").gameObject.transform.position;
        Vector3 fireWork2 = GameObject.Find("FireworkChani2").gameObject.transform.position;
        // The left anchor moves 40 units right per step and fires once. At step i the right anchor
        // fires fireworks.Length − i times, moving 40 units left before each. With five entries
        // that is 15 right-side bursts spread over 600 units, and each step is 0.1 seconds apart.
        for (int i = 0; i < fireworks.Length; i++)
        {
            fireWork1.x += 40;
            createEffect(fireworks[i], fireWork1);
            for (int j = i; j < fireworks.Length; j++)
            {
                fireWork2.x -= 40;
                createEffect(fireworks[i], fireWork2);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// 胜利发送数据
    /// </summary>
    private void Manipulationdata()
    {
        // The stars are given by thirds of max_Fraction. With max 3000: below 1000 is 0 stars,
        // below 2000 is 1, below 3000 is 2, and 3000 or more is 3. These bands match the star
        // sounds in WinOrLose.
        if (Commondata.current_Fraction < Commondata.max_Fraction / 3.0f)
        {
            Commondata.current_game_star = 0;
        }
        else if (Commondata.current_Fraction < Commondata.max_Fraction * 2.0f / 3.0f)
        {
            Commondata.current_game_star = 1;
        }
        else if (Commondata.current_Fraction < Commondata.max_Fraction)
        {
            Commondata.current_game_star = 2;
        }
        else
        {
            Commondata.current_game_star = 3;
        }
        // A win always adds one heart, whatever the star result.
        Singleton<GameDataManager>.Instance.AddHeartNumber(1);

        int curHave = Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number);
        // The coin reward is computed from the new and stored star counts and shown on the win
        // panel. It is added to the player's coins only in the branch below that also saves the
        // higher star count.
        Commondata.current_level_add_coin = Singleton<GameDataManager>.Instance.getCanAddCoin(Commondata.current_game_star, curHave);
        if (Commondata.level_number <= Singleton<GameDataManager>.Instance.getLevelNumber())
        {
            // Coins, stars and pushed messages are handled only when this run beats the stored
            // star count, so replaying a level for the same or fewer stars earns nothing here.
            if (Commondata.current_game_star > curHave)
            {
                Singleton<GameDataManager>.Instance.AddCoinNumber(Commondata.current_level_add_coin);
                Singleton<GameDataManager>.Instance.setLevelStar(Commondata.level_number, Commondata.current_game_star);
                if (FB.IsLoggedIn)
                {
                    // The leaderboard value is the level number and star count joined as text.
                    // Level 12 with 3 stars submits "123".
                    string leaderBoardScore = Commondata.level_number.ToString() + Commondata.current_game_star.ToString();
                    FacebookMainWrapper.instance.submitScore(leaderBoardScore);
                }
                Singleton<PushUserData>.Instance.PushLevelStarMessage();
                Singleton<PushUserData>.Instance.Leaderboards();
            }
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                string leaderBoardScore = Commondata.level_number.ToString() + Commondata.current_game_star.ToString();
                FacebookMainWrapper.instance.submitScore(leaderBoardScore);
            }
            Commondata.dogcan_move = true;
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    private void loseCallback()
    {
        // Timed levels open the buy-time panel, and the label shows the grid's MaxRow plus one.
        // All other modes open the buy-bubble panel.
        if (Commondata.current_game_type == GameType.Ordinary)
        {
            planbuytime.SetActive(true);
            loseText1.SetActive(true);
            loseText1.transform.FindChild("TextEdit").GetComponent<UILabel>().text = (_grid.MaxRow + 1).ToString();
        }
        else
        {
            planbuybubble.SetActive(true);
            // The number left is the target minus progress: needing 30 with 22 done shows 8.
            // Rounded-flag levels show the grid's item count instead.
            int remaining = (Target_quantity - Target_current_number);
            // All five lose texts are hidden first, so a text left active from an earlier lose
            // panel cannot show alongside the one for this mode.
            loseText1.SetActive(false);
            loseText2.SetActive(false);
            loseText3.SetActive(false);
            loseText4.SetActive(false);
            loseText5.SetActive(false);
            switch (Commondata.current_game_type)
            {
                case GameType.CollectChesses:
                    loseText2.SetActive(true);
                    loseText2.transform.FindChild("TextEdit").GetComponent<UILabel>().text = remaining.ToString();
                    break;
                case GameType.SaveMonster:
                    loseText3.SetActive(true);
                    loseText3.transform.FindChild("TextEdit").GetComponent<UILabel>().text = remaining.ToString();
                    break;
                case GameType.RoundedFlags:
                    loseText4.SetActive(true);
                    loseText4.transform.FindChild("TextEdit").GetComponent<UILabel>().text = _grid.Count.ToString();
                    break;
                case GameType.BottonChance:
                    loseText5.SetActive(true);
                    loseText5.transform.FindChild("TextEdit").GetComponent<UILabel>().text = remaining.ToString();
                    break;
                default:
                    break;
            }
        }
        planbg.SetActive(true);
        // The game is paused here, but Commondata.LevelLoaded stays set. CancerPlayBuy clears it
        // when the final lose panel opens.
        Commondata.game_is_pause = true;


        Singleton<PushUserData>.Instance.ShootBubbles();
        Singleton<PushUserData>.Instance.ClickExchangeButton();
    }

    public void CancerPlayBuy()
    {
        showAds();
        Singleton<AudioManager>.Instance.PlaySound(faild);
        Singleton<AudioManager>.Instance.PauseMusic();
        Commondata.LevelLoaded = false;
        planlose.SetActive(true);
        sprite_animation.Shoot_faild();
        // Unlike showNext3, this sets isAdsShowed to true after showing the interstitial, so a
        // second call does not show another one.
        if (IsInterstisialsAdReady && !Commondata.isAdsShowed)
        {
            GoogleMobileAd.ShowInterstitialAd();
            Commondata.isAdsShowed = true;
        }
    }

    /// <summary>
    /// 炮顺序消散
    /// </summary>
    private void shooterAllBull()
    {
        // The loaded and next bubbles are destroyed so they cannot be shot alongside the leftover
        // bubbles.
        if (_shooter != null)
        {
            Destroy(_shooter.gameObject);
        }

        if (_next != null)
        {
            Destroy(_next.gameObject);
        }
        int shotCount = 0;
        if (Commondata.current_game_type == GameType.Ordinary)
        {
            // On timed levels each unused second becomes a bonus shot: a limit of 60 with 45 used
            // gives 15. The count is clamped at 0, and the elapsed time is set to the full limit.
            shotCount = Commondata.current_target_quantity - Commondata.current_game_time;//应该随机球体出现的个数
            if (shotCount <= 0)
            {
                shotCount = 0;
            }
            Commondata.current_game_time = Commondata.current_target_quantity;
        }
        else
        {
            // Other modes shoot the remaining bubble count and then zero it, so those bubbles are
            // not counted a second time.
            shotCount = Commondata.current_bull_number;
            Commondata.current_bull_number = 0;
        }
        // The vortex opens at 0 seconds and shooting starts at 0.8. The vortex closes after 0.2
        // seconds per bubble plus 0.5. With 15 shots it closes at 0.8 + 3.0 + 0.5 = 4.3 seconds.
        StartCoroutine(ShooterBegin(0f));
        StartCoroutine(ShooterIng(0.8f, shotCount));
        StartCoroutine(ShooterEnd(0.8f + shotCount * 0.2f + 0.5f));
    }

    IEnumerator ShooterBegin(float wait)
    {
        yield return new WaitForSeconds(wait);
        // The vortex is stored in win_xuanwo so that ShooterEnd, started later, can shrink the
        // same object.
        win_xuanwo = GameObject.Instantiate(xuanwo);
        win_xuanwo.transform.position = GetShooterPosition();
        iTween.ScaleTo(win_xuanwo, iTween.Hash("scale", new Vector3(50.29917F, 50.29917F, 50.29917F), "easetype", "easeInOutSine", "time", 0.8f, "oncomplete", "completeAnimation"));
    }

    IEnumerator ShooterIng(float wait, int shotCount)
    {
        yield return new WaitForSeconds(wait);
        // The loop runs shotCount+1 times, so at least one bubble is shot even when shotCount is 0.
        for (int i = shotCount; i >= 0; i--)
        {
            // Random.Range(1, 9) yields 1 to 8, which getBullType maps to the eight plain colours
            // Color1 to Color8.
            Bubble.Type type_bull = getBullType(Random.Range(1, 9));
            Bubble next = GetOneBubbleAtPosition(GetShooterPosition(), type_bull);
            // Every bubble is created at once, but bubble i waits i × 0.07 seconds, so the last
            // one created (i = 0) flies first. With 15 shots the last launch comes 1.05 seconds
            // after the first.
            StartCoroutine(next.ShooterBall(i * 0.07f));
        }
    }

    IEnumerator ShooterEnd(float wait)
    {
        yield return new WaitForSeconds(wait);
        iTween.ScaleTo(win_xuanwo, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "easetype", "easeInOutSine", "time", 0.8f, "oncomplete", "completeAnimation"));
    }

    /// <summary>
    /// 胜利掉落
    /// </summary>
    private void DropAllBull()
    {
        List<Index> tempList = new List<Index>();
        // Occupied cells are gathered over the full G.rows × G.cols range first. The second pass
        // then reads each stored index again before adding its effects.
        for (int i = 0; i < G.rows; i++)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble bull = _grid.Get(new Index(i, j));
                if (bull != null)
                {
                    tempList.Add(new Index(i, j));
                }
            }
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            Bubble bull = _grid.Get(tempList[i]);
            if (bull == null)
            {
                // The pass returns at the first listed cell that no longer holds a bubble, so
                // bubbles after it get no effect, fall or score.
                return;
            }
            AddBullBoomEffect(bull.type, bull.transform.position);
            bull.gameObject.AddComponent<FallEffect>();
            // Each dropped bubble adds G.bull_fraction, and the label is refreshed after every
            // one.
            ChangeFraction(G.bull_fraction);
            levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
        }
    }

    private Sprite getBubbleSprite(Bubble.Type type)
    {
        // The case list differs from getBullType: types such as Color39, Color40 or Color69 have
        // no sprite here and fall to default, which returns null.
        switch (type)
        {
            case Bubble.Type.Color1:
                return _bubble_1;
            case Bubble.Type.Color2:
                return _bubble_2;
            case Bubble.Type.Color3:
                return _bubble_3;
            case Bubble.Type.Color4:
                return _bubble_4;
            case Bubble.Type.Color5:
                return _bubble_5;
            case Bubble.Type.Color6:
                return _bubble_6;
            case Bubble.Type.Color7:
                return _bubble_7;
            case Bubble.Type.Color8:
                return _bubble_8;
            case Bubble.Type.Color11:
                return _bubble_11;
            case Bubble.Type.Color12:
                return _bubble_12;
            case Bubble.Type.Color13:
                return _bubble_13;
            case Bubble.Type.Color14:
                return _bubble_14;
            case Bubble.Type.Color15:
                return _bubble_15;
            case Bubble.Type.Color21:
                return _bubble_21;
            case Bubble.Type.Color22:
                return _bubble_22;
            case Bubble.Type.Color23:
                return _bubble_23;
            case Bubble.Type.Color24:
                return _bubble_24;
            case Bubble.Type.Color25:
                return _bubble_25;
            case Bubble.Type.Color26:
                return _bubble_26;
            case Bubble.Type.Color27:
                return _bubble_27;
            case Bubble.Type.Color28:
                return _bubble_28;
            case Bubble.Type.Color31:
                return _bubble_31;
            case Bubble.Type.Color32:
                return _bubble_32;
            case Bubble.Type.Color33:
                return _bubble_33;
            case Bubble.Type.Color34:
                return _bubble_34;
            case Bubble.Type.Color35:
                return _bubble_35;
            case Bubble.Type.Color36:
                return _bubble_36;
            case Bubble.Type.Color37:
                return _bubble_37;
            case Bubble.Type.Color38:
                return _bubble_38;
            case Bubble.Type.Color41:
                return _bubble_41;
            case Bubble.Type.Color42:
                return _bubble_42;
            case Bubble.Type.Color43:
                return _bubble_43;
            case Bubble.Type.Color44:
                return _bubble_44;
            case Bubble.Type.Color45:
                return _bubble_45;
            case Bubble.Type.Color51:
                return _bubble_51;
            case Bubble.Type.Color52:
                return _bubble_52;
            case Bubble.Type.Color57:
                return _bubble_57;
            case Bubble.Type.Color58:
                return _bubble_58;
            case Bubble.Type.Color70:
                return _bubble_70;
            case Bubble.Type.Color72:
                return _bubble_72;
            default:
                return null;
        }
    }

    /// <summary>
    /// Numbers map to the colour with the same number; any number not listed, such as 9 or 15,
    /// falls back to Color1.
    /// </summary>
    private Bubble.Type getBullType(int typeNumber)
    {
        switch (typeNumber)
        {
            case 1:
                return Bubble.Type.Color1;
            case 2:
                return Bubble.Type.Color2;
            case 3:
                return Bubble.Type.Color3;
            case 4:
                return Bubble.Type.Color4;
            case 5:
                return Bubble.Type.Color5;
            case 6:
                return Bubble.Type.Color6;
            case 7:
                return Bubble.Type.Color7;
            case 8:
                return Bubble.Type.Color8;
            case 11:
                return Bubble.Type.Color11;
            case 12:
                return Bubble.Type.Color12;
            case 13:
                return Bubble.Type.Color13;
            case 14:
                return Bubble.Type.Color14;
            case 21:
                return Bubble.Type.Color21;
            case 22:
                return Bubble.Type.Color22;
            case 23:
                return Bubble.Type.Color23;
            case 24:
                return Bubble.Type.Color24;
            case 25:
                return Bubble.Type.Color25;
            case 26:
                return Bubble.Type.Color26;
            case 31:
                return Bubble.Type.Color31;
            case 32:
                return Bubble.Type.Color32;
            case 33:
                return Bubble.Type.Color33;
            case 34:
                return Bubble.Type.Color34;
            case 35:
                return Bubble.Type.Color35;
            case 36:
                return Bubble.Type.Color36;
            case 37:
                return Bubble.Type.Color37;
            case 38:
                return Bubble.Type.Color38;
            case 39:
                return Bubble.Type.Color39;
            case 40:
                return Bubble.Type.Color40;
            case 51:
                return Bubble.Type.Color51;
            case 52:
                return Bubble.Type.Color52;
            case 55:
                return Bubble.Type.Color55;
            case 56:
                return Bubble.Type.Color56;
            case 57:
                return Bubble.Type.Color57;
            case 58:
                return Bubble.Type.Color58;
            case 69:
                return Bubble.Type.Color69;
            case 70:
                return Bubble.Type.Color70;
            case 71:
                return Bubble.Type.Color71;
            case 72:
                return Bubble.Type.Color72;
            default:
                return Bubble.Type.Color1;
        }
    }


    public void createEffect(int effectIndex, Vector3 effect_pos)
    {
        // effectIndex must be a valid index into ParticleExamples, which the G effect constants
        // used here supply.
        GameObject explosion = (GameObject)Instantiate(ParticleExamples[effectIndex]);
        explosion.transform.position = new Vector3(0.0f, explosion.transform.position.y, 0.0f);
        explosion.SetActive(true);
        ParticleSystem pc = explosion.GetComponent<ParticleSystem>();
        if (pc != null)
        {
            // Looping particle systems get the auto-stop and auto-destruct components so they end
            // and remove themselves instead of playing forever.
            if (pc.loop == true)
            {
                pc.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
                pc.gameObject.AddComponent<CFX_AutoDestructShuriken>();
            }
        }
        explosion.transform.position = effect_pos;
        // Every effect is tracked in onScreenParticles; CheckForDeletedParticles prunes the
        // entries whose objects are gone.
        onScreenParticles.Add(explosion);
    }

    private IEnumerator CheckForDeletedParticles()
    {
        while (true)
        {
            yield return new WaitForSeconds(5.0f);
            // Destroyed Unity objects compare equal to null, which marks dead entries. The loop
            // runs backwards so RemoveAt does not shift entries it has not yet checked.
            for (int index = onScreenParticles.Count - 1; index >= 0; index--)
            {
                if (onScreenParticles[index] == null)
                {
                    onScreenParticles.RemoveAt(index);
                }
            }
        }
    }

    /// <summary>
    /// 加分
    /// </summary>
    /// <param name="Add_score"></param>
    public void ChangeFraction(float Add_score)
    {
        // Only the stored score and the progress bar change here; callers must refresh the score
        // label themselves.
        Commondata.current_Fraction += Add_score;
        p_change.ChangeProgressBar();
    }

    public void ChangeCleanBallNum(int num, int price)
    {
        // The count and price are handed to GameDataManager, and then the item's on-screen count
        // is refreshed from the stored data.
        Singleton<GameDataManager>.Instance.setNumCleanBull(num, price);
        p_clean.ChangeTextnum();
    }

    public void ChangeClourBallNum(int num, int price)
    {
        Singleton<GameDataManager>.Instance.setNumClourBull(num, price);
        p_clour.ChangeTextnum();
    }

    /// <summary>
    /// The removal kind tells RemoveBubbles the cause. ChainRemoval comes from OnChain matches and
    /// UnlinkRemoval from OnUnlink drops.
    /// </summary>
    public enum RemoveType
    {
        ChainRemoval,//连接移除种类
        UnlinkRemoval,//散开
        OtherRemoval,//其他
        Simple
    }
}
