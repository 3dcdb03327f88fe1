/*
 * Drives the in-level UI: Start looks up every panel under "UI Root" and the BubbleManager on
 * "Controller", and button handlers then show or hide those panels and pause play through
 * Commondata.game_is_pause. Resuming is deferred: a handler sets resume_pending, and Update clears
 * the pause flag 0.3 seconds later and destroys the ad view. Two coroutines run alongside, one
 * polling a save flag every 0.3 seconds and one revealing prop buttons after 2 seconds according
 * to the level number. Further handlers buy props with coins, toggle music and sound with
 * PlayerPrefs persistence, share scores and leave for the main menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using System.Collections.Generic;

namespace MadLevelManager
{
    public class MainLayerManager : MonoBehaviour
    {
        /// <summary>
        /// When true, Update counts time_add up to 0.3 seconds and then clears
        /// Commondata.game_is_pause, so a resume never takes effect in the frame of the click.
        /// </summary>
        private bool resume_pending = false;
        /// <summary>
        /// Seconds elapsed since resume_pending was raised; reset to 0 once the resume fires.
        /// </summary>
        private float time_add = 0;
        private GameObject canvas;

        private GameObject planpause;
        private GameObject planbg;
        private GameObject planwin;
        private GameObject planlose;
        private GameObject planquit;

        private GameObject quit_prompt;
        private GameObject quit_prompt2;

        private GameObject planset;
        private GameObject plan_clour;
        private GameObject plan_clean;
        private GameObject plan_bubble;
        private GameObject plan_time;
        private GameObject controller;
        private GameObject plan_nolife;

        private GameObject faceBookPanel = null;

        private GameObject plan_no_coin;
        private GameObject DaoJU;
        private GameObject Exchange;
        /// <summary>
        /// Click clip, assigned in the inspector and played by most handlers through the
        /// AudioManager singleton.
        /// </summary>
        public AudioClip btn_click;
        private BubbleManager bullemanage;

        /// <summary>
        /// Index 0 is the sprite for the open state and index 1 for the closed state, so each of
        /// these arrays needs at least two entries.
        /// </summary>
        public Sprite[] music_image;
        public Sprite[] sound_image;
        public GameObject plan_purchases;
        void Start()
        {
            // Every later field and handler depends on these lookups, so no handler can run safely
            // before Start has finished.
            canvas = GameObject.Find("UI Root");

            // Transform.Find returns null for a missing child name, and reading .gameObject from
            // it then throws, so the scene must contain each of these names exactly as written.
            planbg = canvas.transform.Find("PanelBG").gameObject;
            planpause = canvas.transform.Find("Panelpause").gameObject;
            planwin = canvas.transform.Find("Panelwin").gameObject;
            planlose = canvas.transform.Find("Panellose").gameObject;
            planquit = canvas.transform.Find("PanelExit").gameObject;

            quit_prompt = planquit.transform.FindChild("LabelMiddle").gameObject;
            quit_prompt2 = planquit.transform.FindChild("LabelMiddle2").gameObject;

            planset = canvas.transform.Find("PanelSet").gameObject;

            plan_clour = canvas.transform.Find("Panel_buy_clour").gameObject;
            plan_clean = canvas.transform.Find("Panel_buyclean").gameObject;
            plan_bubble = canvas.transform.Find("Panel_buy_bubble").gameObject;
            plan_time = canvas.transform.Find("Panel_buy_time").gameObject;
            plan_nolife = canvas.transform.Find("Panel_nolife").gameObject;
            faceBookPanel = canvas.transform.Find("FaceBookPanel").gameObject;

            // GameObject.Find only finds active objects, so "Controller" must be active when this
            // scene starts.
            controller = GameObject.Find("Controller");
            bullemanage = controller.GetComponent<BubbleManager>();

            plan_no_coin = canvas.transform.Find("Panel_no_coin").gameObject;

            Exchange = canvas.transform.Find("Exchange_button").gameObject;
            DaoJU = canvas.transform.Find("DaoJU").gameObject;

            // Cleared at every level start; gamenext sets it to true just before it loads the main
            // menu scene.
            Commondata.isNext = false;
            // Syncs the set panel's button sprites with the stored states, which is why planset
            // has to be found first.
            updataMusic();
            updataSound();

            // Both coroutines are tied to this component and stop when its GameObject is destroyed
            // or deactivated.
            StartCoroutine(UpdateData(0.3f));
            StartCoroutine(WaitForTime(2.0f));
        }

        /// <summary>
        /// Polls rather than reacting to an event. The flag is cleared before the save call, so
        /// each raise of game_save_data triggers one save.
        /// </summary>
        IEnumerator UpdateData(float time_update)
        {
            while (true)
            {
                yield return new WaitForSeconds(time_update);
                if (Commondata.game_save_data)
                {
                    Commondata.game_save_data = false;
                    GameWinSaveData();
                }
            }
        }

        /// <summary>
        /// Reveals the prop buttons after a two-second delay: the Exchange button from level 1 and
        /// DaoJU from level 5, so level 3 shows only Exchange. Nothing here hides them again.
        /// </summary>
        IEnumerator WaitForTime(float delay)
        {
            yield return new WaitForSeconds(delay);

            if (Commondata.level_number >= 1)
            {
                Exchange.SetActive(true);
            }

            if (Commondata.level_number >= 5)
            {
                DaoJU.SetActive(true);
            }
        }

        public void OpenFBLayer()
        {
            faceBookPanel.SetActive(true);
        }

        public void CloseFBLayer()
        {
            faceBookPanel.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            // Finishes a deferred resume. At 60 frames per second this takes about 18 frames,
            // during which the game stays paused.
            if (resume_pending)
            {
                time_add += Time.deltaTime;
                if (time_add >= 0.3)
                {
                    resume_pending = false;
                    time_add = 0;
                    Commondata.game_is_pause = false;
                    bullemanage.DestroyAdsView();
                }
            }

            //管理返回键
            if (Input.GetKey(KeyCode.Escape))
            {
                // GetKey is true on every frame the key is held; once the first frame has paused
                // the game, this guard makes the following frames return.
                if (Commondata.game_is_pause || Commondata.game_is_end)
                {
                    return;
                }

                // Escape is ignored while the guide runs or a finger is on the screen, so the quit
                // panel cannot appear mid-aim.
                if (bullemanage.isGuide || bullemanage.isFingerTouch)
                {
                    return;
                }
                Commondata.game_is_pause = true;
                planbg.SetActive(true);
                planquit.SetActive(true);

                // costCoin decides which of the two quit messages is shown; gameexit repeats the
                // same choice.
                if (bullemanage.costCoin)
                {
                    quit_prompt.SetActive(true);
                    quit_prompt2.SetActive(false);
                }
                else
                {
                    quit_prompt.SetActive(false);
                    quit_prompt2.SetActive(true);
                }


            }
        }

        /// <summary>
        /// Pauses the game and shows the pause panel unless a finger touch, the guide, an existing
        /// pause or the game end blocks it. On even levels (for example level 4) an interstitial is
        /// shown if one is ready and none has been shown yet, since isAdsShowed is set afterwards;
        /// on odd levels BubbleManager.showAds is called instead.
        /// </summary>
        public void gamepause()
        {
            if (bullemanage.isFingerTouch)
            {
                return;
            }
            if (bullemanage.isGuide)
            {
                return;
            }
            if (Commondata.game_is_pause || Commondata.game_is_end)
            {
                return;
            }

            if (Commondata.level_number % 2 == 0)
            {

                if (bullemanage.IsInterstisialsAdReady && !Commondata.isAdsShowed)
                {
                    GoogleMobileAd.ShowInterstitialAd();
                    Commondata.isAdsShowed = true;
                }
            }
            else
            {
                bullemanage.showAds();
            }

            Commondata.game_is_pause = true;
            planpause.SetActive(true);
            planbg.SetActive(true);

            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.PauseMusic();
        }

        /// <summary>
        /// Swaps the pause panel for the quit panel. The background stays up and game_is_pause is
        /// left true, so the game remains paused.
        /// </summary>
        public void gameexit()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            planpause.SetActive(false);

            planquit.SetActive(true);

            if (bullemanage.costCoin)
            {
                quit_prompt.SetActive(true);
                quit_prompt2.SetActive(false);
            }
            else
            {
                quit_prompt.SetActive(false);
                quit_prompt2.SetActive(true);
            }

        }

        public void gameset()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            planpause.SetActive(false);
            planset.SetActive(true);
        }

        /// <summary>
        /// Stops music and removes the ad view before Application.LoadLevel replaces the scene.
        /// </summary>
        public void gameback()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.stopMusic();
            bullemanage.DestroyAdsView();
            Application.LoadLevel("MainMenuScene");
        }
        /**
	 * 退出界面的返回按钮事件处理器
	 */
        public void gameExitBack()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.stopMusic();
            bullemanage.DestroyAdsView();
            Application.LoadLevel("MainMenuScene");
        }

        /**
	 * 倒计时失败界面的事件处理器
	 */
        public void gameFaildBack()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.stopMusic();
            bullemanage.DestroyAdsView();
            Application.LoadLevel("MainMenuScene");
        }

        /**
	 * 暂停界面的继续按钮的事件处理器
	 */
        public void gamepausecontinue()
        {
            // Does not clear the pause itself; Update does that 0.3 seconds after this flag is
            // set.
            resume_pending = true;
            planpause.SetActive(false);
            planbg.SetActive(false);

            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();
        }

        /**
	 * 退出界面的继续按钮的事件处理器
	 */
        public void gameexitcontinue()
        {
            resume_pending = true;

            planbg.SetActive(false);
            planpause.SetActive(false);
            planquit.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();
        }

        public void gamesetcontinue()
        {
            resume_pending = true;

            planbg.SetActive(false);
            planpause.SetActive(false);
            planset.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();
        }


        /**
	 * 暂停界面的重置按钮的事件处理器
	 */
        public void gamePausereset()
        {
            // With no hearts left, this shows the no-life panel over the background and leaves
            // resume_pending unset, so the game stays paused until NoLifeOk leaves the scene.
            // Otherwise it asks BubbleManager to load the level and schedules the resume.
            planpause.SetActive(false);
            planbg.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();
            if (GameDataManager.Instance.getHeartNumber() <= 0)
            {
                plan_nolife.SetActive(true);
                planbg.SetActive(true);
            }
            else
            {
                bullemanage.LoadNextLevel();
                resume_pending = true;
            }

        }

        /**
	 * 暂停界面的再玩一次按钮的事件处理器
	 */
        public void gamePauseAgain()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();
            planpause.SetActive(false);
            planbg.SetActive(false);
            // Same heart check as gamePausereset: zero or fewer hearts keeps the game paused
            // behind the no-life panel.
            if (GameDataManager.Instance.getHeartNumber() <= 0)
            {
                plan_nolife.SetActive(true);
                planbg.SetActive(true);
            }
            else
            {
                resume_pending = true;
                planpause.SetActive(false);
                planbg.SetActive(false);
                bullemanage.LoadNextLevel();
            }
        }

        /**
	 * 倒计时失败再玩一遍的按钮事件处理器
	 */
        public void gameLoseAgain()
        {
            planlose.SetActive(false);
            planbg.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            Singleton<AudioManager>.Instance.UnpauseMusic();

            if (GameDataManager.Instance.getHeartNumber() <= 0)
            {
                plan_nolife.SetActive(true);
                planbg.SetActive(true);
            }
            else
            {

                // The ad view is removed before the level loads again, unlike the pause-panel
                // retry handlers.
                bullemanage.DestroyAdsView();

                bullemanage.LoadNextLevel();
                resume_pending = true;
            }
        }

        public void NoLifeOk()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            bullemanage.DestroyAdsView();
            // Music is not stopped here, unlike gameback and gamenext.
            Application.LoadLevel("MainMenuScene");
        }

        /**
	 * 胜利界面的下一节按钮的事件处理器
	 */
        public void gamenext()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            Singleton<AudioManager>.Instance.stopMusic();
            Commondata.isNext = true;
            bullemanage.DestroyAdsView();
            Application.LoadLevel("MainMenuScene");
        }

        /// <summary>
        /// Hides the win panel, clears the win-visible flag, asks BubbleManager to load the level
        /// and adds one heart, with the resume handled through resume_pending.
        /// </summary>
        private void gameDealyNext()
        {

            resume_pending = true;
            planwin.SetActive(false);
            Commondata.UI_win_isvisible = false;
            planbg.SetActive(false);
            bullemanage.LoadNextLevel();
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            Singleton<AudioManager>.Instance.UnpauseMusic();
            GameDataManager.Instance.AddHeartNumber(1);
        }

        public void GameWinSaveData()
        {

        }

        public void updataMusic()
        {
            GameObject music = planset.transform.Find("Buttonmusic").gameObject;
            UIButton musicbutton = music.GetComponent<UIButton>();
            // All four button states get the same sprite, so the button shows the current setting
            // whether it is pressed or not. A game_music value other than G.open or G.close leaves
            // the sprites unchanged.
            if (Commondata.game_music == G.open)
            {
                musicbutton.normalSprite = music_image[0].name;
                musicbutton.hoverSprite = music_image[0].name;
                musicbutton.pressedSprite = music_image[0].name;
                musicbutton.disabledSprite = music_image[0].name;
            }
            else if (Commondata.game_music == G.close)
            {
                musicbutton.normalSprite = music_image[1].name;
                musicbutton.hoverSprite = music_image[1].name;
                musicbutton.pressedSprite = music_image[1].name;
                musicbutton.disabledSprite = music_image[1].name;
            }
        }

        public void updataSound()
        {
            GameObject sound = planset.transform.Find("Buttonsound").gameObject;
            UIButton soundbutton = sound.GetComponent<UIButton>();
            if (Commondata.game_sound == G.open)
            {
                soundbutton.normalSprite = sound_image[0].name;
                soundbutton.hoverSprite = sound_image[0].name;
                soundbutton.pressedSprite = sound_image[0].name;
                soundbutton.disabledSprite = sound_image[0].name;
            }
            else if (Commondata.game_sound == G.close)
            {
                soundbutton.normalSprite = sound_image[1].name;
                soundbutton.hoverSprite = sound_image[1].name;
                soundbutton.pressedSprite = sound_image[1].name;
                soundbutton.disabledSprite = sound_image[1].name;
            }
        }

        /// <summary>
        /// Closing stops the music. Opening unpauses it and calls playBgAndMusic. The new value is
        /// saved under "Paopao_music" before the sprite is refreshed.
        /// </summary>
        public void ToggleMusic()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            if (Commondata.game_music == G.open)
            {
                Commondata.game_music = G.close;
                Singleton<AudioManager>.Instance.stopMusic();
            }
            else if (Commondata.game_music == G.close)
            {
                Commondata.game_music = G.open;
                Singleton<AudioManager>.Instance.UnpauseMusic();
                bullemanage.playBgAndMusic();
            }
            PlayerPrefs.SetInt("Paopao_music", Commondata.game_music);
            updataMusic();
        }

        /// <summary>
        /// Only flips the flag, with no direct audio call. The sprite is refreshed first and the
        /// value is then saved under "Paopao_Sound".
        /// </summary>
        public void ToggleSound()
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            if (Commondata.game_sound == G.open)
            {
                Commondata.game_sound = G.close;
            }
            else if (Commondata.game_sound == G.close)
            {
                Commondata.game_sound = G.open;
            }

            updataSound();
            PlayerPrefs.SetInt("Paopao_Sound", Commondata.game_sound);
        }
        /** 底部修改黑白图片按钮走这个函数 */
        public void ExchangeBull()
        {
            //进行音效播放
            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            // Ignored while paused or while a shot is in flight (_fired). Setting the pause
            // together with resume_pending holds the game paused for about 0.3 seconds while the
            // bubble is swapped.
            if (Commondata.game_is_pause || bullemanage._fired)
            {
                return;
            }
            resume_pending = true;
            Commondata.game_is_pause = true;//游戏暂停
            bullemanage.ExchangeBull();
            //将当前抛射的泡泡颜色切换为黑白颜色
        }
        /** 左右下角点击换特殊球走这个函数 */
        public void ExchangeShootBull_11()
        {
            ExchangeShootBull(11);
        }
        /** 左右下角点击换特殊球走这个函数 */
        public void ExchangeShootBull_12()
        {
            ExchangeShootBull(12);
        }

        /** 左右下角点击换特殊球走这个函数 */
        private void ExchangeShootBull(int tag)
        {
            // Tag 11 selects the clean ball and 12 the colour ball. The click sound plays only
            // after the guide and in-flight checks pass.
            if (bullemanage.isGuide || bullemanage._fired)
            {
                return;
            }

            Singleton<AudioManager>.Instance.PlaySound(btn_click);

            if (Commondata.game_is_pause)
            {
                return;
            }

            // Pauses before the stock check. If the stock is empty, the buy panel opens with no
            // resume scheduled, so the pause lasts until ClosePlanBuyClean or ClosePlanBuyClour
            // sets resume_pending.
            Commondata.game_is_pause = true;//游戏暂停
            int count = 0;
            int coin_num = GameDataManager.Instance.getCoinCountNumber();

            if (tag == 11)
            {
                count = GameDataManager.Instance.getNumCleanBull();

                if (count <= 0)
                {
                    GameObject proptobuy = plan_clean.transform.Find("Buttonbuy").gameObject;
                    GameObject nogoldtobuy = plan_clean.transform.Find("NagtiveButton").gameObject;
                    plan_clean.SetActive(true);
                    planbg.SetActive(true);
                    // A player one coin short of G.price_props sees NagtiveButton instead of
                    // Buttonbuy.
                    if (coin_num < G.price_props)
                    {
                        nogoldtobuy.SetActive(true);
                        proptobuy.SetActive(false);
                    }
                    else
                    {
                        proptobuy.SetActive(true);
                        nogoldtobuy.SetActive(false);
                    }
                }
                else
                {
                    resume_pending = true;
                    bullemanage.ExchangeShootBull(tag);
                }
            }
            else if (tag == 12)
            {

                count = GameDataManager.Instance.getNumClourBull();

                if (count <= 0)
                {
                    GameObject proptobuy = plan_clour.transform.Find("Buttonbuy").gameObject;
                    GameObject nogoldtobuy = plan_clour.transform.Find("NagtiveButton").gameObject;
                    plan_clour.SetActive(true);
                    planbg.SetActive(true);
                    if (coin_num < G.price_props)
                    {
                        nogoldtobuy.SetActive(true);
                        proptobuy.SetActive(false);
                    }
                    else
                    {
                        proptobuy.SetActive(true);
                        nogoldtobuy.SetActive(false);
                    }
                }
                else
                {
                    resume_pending = true;
                    bullemanage.ExchangeShootBull(tag);
                }
            }
        }

        public void ClosePlanBuyClean()
        {
            resume_pending = true;
            plan_clean.SetActive(false);
            planbg.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
        }

        public void ClosePlanBuyClour()
        {
            resume_pending = true;
            plan_clour.SetActive(false);
            planbg.SetActive(false);

            Singleton<AudioManager>.Instance.PlaySound(btn_click);
        }

        /** 消除球购买代码逻辑 */
        public void Plan_buy_Clean()
        {
            int coin_num = GameDataManager.Instance.getCoinCountNumber();
            // Coins are checked again at purchase time. One ball and the negated price are passed
            // to BubbleManager, and the panel is closed and a resume scheduled whether or not the
            // purchase happened.
            if (coin_num >= G.price_props)
            {
                bullemanage.ChangeCleanBallNum(1, -G.price_props);
            }
            ClosePlanBuyClean();
        }
        /** 颜色球购买代码逻辑 */
        public void Plan_buy_clour()
        {
            int coin_num = GameDataManager.Instance.getCoinCountNumber();
            if (coin_num >= G.price_props)
            {
                bullemanage.ChangeClourBallNum(1, -G.price_props);
            }
            ClosePlanBuyClour();
        }

        /// <summary>
        /// A generic close for any panel passed in from a button; it does not touch the pause state
        /// or the background.
        /// </summary>
        public void Close_panel(GameObject panel)
        {
            Singleton<AudioManager>.Instance.PlaySound(btn_click);
            panel.SetActive(false);
        }

        /**购买补充箭矢面板的购买按钮走这个方法*/
        public void Plan_buy_bubbles()
        {
            int coin_num = GameDataManager.Instance.getCoinCountNumber();

            // With enough coins, the price is deducted through AddCoinNumber with a negative
            // amount and BubbleManager resets the bought-ball data. Otherwise the no-coin notice
            // is shown and hide_panel_no_coin hides it two seconds later. The buy panel closes in
            // both cases.
            if (coin_num >= G.price_bubbles)
            {
                GameDataManager.Instance.AddCoinNumber(-G.price_bubbles);
                bullemanage.resetbuyBallData();
            }
            else
            {
                plan_no_coin.SetActive(true);
                bullemanage.iswinorlose = true;
                // Starting the coroutine by string requires this text to match the method name
                // exactly.
                StartCoroutine("hide_panel_no_coin");
            }

            ClosePlanBuyBubbles();
        }

        //关闭金币不足提示
        IEnumerator hide_panel_no_coin()
        {
            // After two seconds the notice is hidden and BubbleManager.CancerPlayBuy is called.
            yield return new WaitForSeconds(2.0f);
            plan_no_coin.SetActive(false);
            bullemanage.CancerPlayBuy();
        }

        /**购买延长时间面板的购买按钮走这个方法*/
        public void Plan_buy_times()
        {
            int coin_num = GameDataManager.Instance.getCoinCountNumber();
            // Mirrors Plan_buy_bubbles, but on success it resets the bought-time data instead.
            if (coin_num >= G.price_bubbles)
            {
                GameDataManager.Instance.AddCoinNumber(-G.price_bubbles);
                bullemanage.resetbuyTimeData();
            }
            else
            {
                plan_no_coin.SetActive(true);
                bullemanage.iswinorlose = true;
                StartCoroutine("hide_panel_no_coin");
            }
            ClosePlanBuyTimes();
        }
        /**关闭购买补充箭矢面板*/
        public void ClosePlanBuyBubbles()
        {
            resume_pending = true;
            plan_bubble.SetActive(false);
            planbg.SetActive(false);

            Singleton<AudioManager>.Instance.PlaySound(btn_click);
        }
        /**关闭购买延长时间面板*/
        public void ClosePlanBuyTimes()
        {
            resume_pending = true;
            plan_time.SetActive(false);
            planbg.SetActive(false);

            Singleton<AudioManager>.Instance.PlaySound(btn_click);
        }

        //关闭资源不足弹出框
        public void cancelPlanBuy()
        {
            // Ordinary games close the time panel and every other game type closes the bubble
            // panel. Neither the background nor resume_pending is touched here.
            if (Commondata.current_game_type == GameType.Ordinary)
            {
                plan_time.SetActive(false);
            }
            else
            {
                plan_bubble.SetActive(false);
            }
            bullemanage.CancerPlayBuy();
        }

        /** 分享按钮点击事件 */
        public void ShareButton()
        {
            // Sharing tries Facebook first if logged in, then Google Play if connected, and
            // otherwise opens the Facebook panel. The score is truncated to an integer for the
            // message.
            if (FB.IsLoggedIn)
            {
                int current_fenshu = (int)Commondata.current_Fraction;
                FacebookMainWrapper.instance.statusFeed("", "http://bubblegame.example/portal.php?mod=view&aid=84", "http://bubblegame.example/data/attachment/portal/201505/15/165836u1mu137zzmb7emjz.png",
                    "Puppy Bubble", "", "I got " + current_fenshu + " points in level " + Commondata.level_number + ",can you beat it.", "", "", "", "");
            }
            else if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                int current_fenshu = (int)Commondata.current_Fraction;
                AndroidSocialGate.StartShareIntent("Puppy Bubble", "I got " + current_fenshu + " points in level " + Commondata.level_number + ",can you beat it.", "");
            }
            else
            {
                faceBookPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Advances Commondata.level_number before delegating, whereas the retry handlers call
        /// BubbleManager.LoadNextLevel without incrementing it.
        /// </summary>
        public void LoadNextLevel()
        {
            Commondata.level_number++;
            bullemanage.LoadNextLevel();
        }

        public void GooglePlusBtnClicked()
        {
            // The stage shown is the stored level number plus one, so a stored value of 4 is
            // shared as stage 5. The last argument directs the share intent to the Google+ app
            // package.
            AndroidSocialGate.StartShareIntent("Share", "I found a Cool Bubble Game,the link is " + Commondata.googleShareUrl +
                ", I was on " + (GameDataManager.Instance.getLevelNumber() + 1) + " Stage. Wish play with you.Come join me!", "com.google.android.apps.plus");
        }

    }
}
