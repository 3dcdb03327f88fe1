/*
 * Plays a frame-by-frame sprite animation with sounds on this object's SpriteRenderer, and tells
 * the BubbleManager on the Controller object when to fire or load a bubble. Public setters such as
 * Shoot_left or Shoot_win pick a clip: each raises one flag, clears the others and rewinds that
 * clip's counter. Update then steps the raised clip one frame each time Ani_Play_Speed seconds
 * pass. When a clip runs out, every clip except the five-shot one hands over to Range_idle, which
 * picks one of the two idle clips; the five-shot clip restarts itself. Start plays the entry clip,
 * and shooting requests are ignored until it ends.
 */
using UnityEngine;

public class Sprite_Animation : MonoBehaviour {

    //动画 射击向左-----------------------------  
    public Sprite[] shoot_left = null;
    /// <summary>
    /// Each clip keeps its own frame counter. Its setter rewinds the counter to 0, and its step
    /// method bumps it before use, so the first frame shown after a rewind is index 1.
    /// </summary>
    private int _now_shoot_ani_left = 0;

    //动画 射击向中-----------------------------  
    public Sprite[] shoot_middle = null;
    private int _now_shoot_ani_middle = 0;

    //动画 射击向右-----------------------------  
    public Sprite[] shoot_right = null;
    private int _now_shoot_ani_right = 0;

    //闲置动画
    public Sprite[] shoot_idle_1 = null;
    private int _now_shoot_ani_idle_1 = 0;

    //闲置动画
    public Sprite[] shoot_idle_2 = null;
    private int _now_shoot_ani_idle_2 = 0;

    //连续射击 
    public Sprite[] shoot_fiveshoot = null;
    private int _now_shoot_ani_fiveshoot = 0;

    //怪物出生-----------
    public Sprite[] shoot_begin = null;
    private int _now_shoot_ani_begin = 0;

    //赢了
    public Sprite[] shoot_win = null;
    private int _now_shoot_ani_win = 0;

    //失败了写
    public Sprite[] shoot_faild = null;
    private int _now_shoot_ani_faild = 0;

    //动画间隔时间  
    public float Ani_Play_Speed = 0f;
    //动画时间计时器  
    private float Ani_Play_Time = 0f;

    //动画 向左-----------------------------  
    public bool _left = false;
    //动画 向中-----------------------------  
    public bool _middle = false;
    //动画 向右-----------------------------  
    public bool _right = false;

    //闲置动画1
    public bool _idle_1 = false;

    //闲置动画2
    public bool _idle_2 = false;

    //5连射
    public bool _fiveshoot = false;
    //进入动画
    public bool _begin = false;
    //胜利
    public bool _win = false;
    //失败了
    public bool _faild = false;

    //音效
    public AudioClip clip_faild;
    /// <summary>
    /// The shooting, idle-1, win and fail setters play these through the AudioManager singleton;
    /// the idle-2, five-shot and entry setters play no sound.
    /// </summary>
    public AudioClip clip_idle1;
    public AudioClip clip_left;
    public AudioClip clip_middle;
    public AudioClip clip_right;
    public AudioClip clip_win;


    //泡泡管理
    GameObject controller;
    /// <summary>
    /// Looked up in Start. The frame steps that fire or load a bubble use it, and so do the win and
    /// fail setters.
    /// </summary>
    BubbleManager bullemanage;

    /// <summary>
    /// Shoot_begin can run before the Controller lookup because it only sets flags and a counter;
    /// bullemanage is first used when the entry clip reaches its 39th step in a later Update.
    /// </summary>
    void Start()
    {
        Shoot_begin();
        Ani_Play_Time = 0f;
        controller = GameObject.Find("Controller");
        bullemanage = controller.GetComponent<BubbleManager>();
    }
    void Update()
    {
        //检测间隔  
        Ani_Play_Time += Time.deltaTime;
        // The timer is reset to 0 rather than reduced by Ani_Play_Speed, so leftover time is
        // dropped and at most one frame advances per Update. With Ani_Play_Speed 0.1 at 60 updates
        // a second, a step comes about every six or seven Updates; with 0 it comes every Update.
        if (Ani_Play_Time >= Ani_Play_Speed)
        {
            Ani_Play_Time = 0f;

            // The setters clear every other flag, so normally one branch runs per tick. The flags
            // are public, though, and if several are raised from outside, each raised clip
            // advances in this order.
            if (_left)
            {
                SHOOT_ANI_LEFT();
            }
            if (_middle)
            {
                SHOOT_ANI_MIDDLE();
            }
            if (_right)
            {
                SHOOT_ANI_RIGHT();
            }
            if (_idle_1)
            {
                SHOOT_ANI_IDLE_1();
            }
            if (_idle_2)
            {
                SHOOT_ANI_IDLE_2();
            }
            if (_fiveshoot)
            {
                SHOOT_ANI_FIVE_SHOOT();
            }
            if (_begin)
            {
                SHOOT_ANI_BEGIN();
            }
            if (_win)
            {
                SHOOT_ANI_WIN();
            }
            if (_faild)
            {
                SHOOT_ANI_FAILD();
            }
        }
    }
    //***************开枪到发射**************************  
    private void SHOOT_ANI_LEFT()
    {
        _now_shoot_ani_left++;

        // The shot is triggered on the tick this counter reaches 4, before the length check. A
        // clip of exactly 4 frames therefore still fires and then goes idle at once, while a clip
        // of 3 frames or fewer goes idle before ever firing.
        if (_now_shoot_ani_left == 4) {
            bullemanage.StartFire();
            bullemanage.ball_is_fire = false;
        }
        // As in middle and right, picking an idle clip ends this tick.
        if (_now_shoot_ani_left >= shoot_left.Length)
        {
            _now_shoot_ani_left = 0;

            Range_idle();
            return;
        }
        // GetComponent runs on every frame step; without a SpriteRenderer on this object the line
        // throws.
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_left[_now_shoot_ani_left];
    }
    //***************开枪到发射**************************  
    private void SHOOT_ANI_MIDDLE()
    {
        _now_shoot_ani_middle++;

        // Same frame-4 trigger as the left clip. StartFire comes first, and ball_is_fire is
        // cleared on the manager right after it.
        if (_now_shoot_ani_middle == 4)
        {
            bullemanage.StartFire();
            bullemanage.ball_is_fire = false;
        }
        if (_now_shoot_ani_middle >= shoot_middle.Length)
        {
            _now_shoot_ani_middle = 0;

            Range_idle();
            return;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_middle[_now_shoot_ani_middle];
    }
    //***************开枪到发射**************************  
    private void SHOOT_ANI_RIGHT()
    {
        _now_shoot_ani_right++;

        if (_now_shoot_ani_right == 4)
        {
            bullemanage.StartFire();
            bullemanage.ball_is_fire = false;
        }
        if (_now_shoot_ani_right >= shoot_right.Length)
        {
            _now_shoot_ani_right = 0;

            Range_idle();
            return;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_right[_now_shoot_ani_right];
    }
    //***************两种站立动作**************************  
    private void SHOOT_ANI_IDLE_1()
    {
        _now_shoot_ani_idle_1++;
        // Unlike the shooting clips, this counter is not rewound here. Range_idle calls a setter
        // that rewinds whichever idle clip it picks, so the idle clips chain into each other at
        // random.
        if (_now_shoot_ani_idle_1 >= shoot_idle_1.Length)
        {
            Range_idle();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_idle_1[_now_shoot_ani_idle_1];
    }
    //***************两种站立动作**************************  
    private void SHOOT_ANI_IDLE_2()
    {
        _now_shoot_ani_idle_2++;
        if (_now_shoot_ani_idle_2 >= shoot_idle_2.Length)
        {
            Range_idle();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_idle_2[_now_shoot_ani_idle_2];
    }
    //***************连续发射**************************  
    private void SHOOT_ANI_FIVE_SHOOT()
    {
        _now_shoot_ani_fiveshoot++;
        // When the five-shot clip ends it calls its own setter, which rewinds the counter. The
        // clip therefore loops until some other setter is called and never returns to idle by
        // itself.
        if (_now_shoot_ani_fiveshoot >= shoot_fiveshoot.Length)
        {
            Shoot_Five();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_fiveshoot[_now_shoot_ani_fiveshoot];
    }
    //***************怪物出生**************************  
    private void SHOOT_ANI_BEGIN()
    {
        _now_shoot_ani_begin++;
        // The load check comes before the length test. With at least 39 frames the bubble is
        // loaded on the 39th step; with 38 or fewer the clip goes idle first and nothing is
        // loaded.
        if (_now_shoot_ani_begin == 39)
        {
            bullemanage.LoadShooterBubble();
            bullemanage.ball_is_fire = false;
        }
        if (_now_shoot_ani_begin >= shoot_begin.Length)
        {
            // Going idle clears _begin, which is what lets the three shooting setters act again.
            Range_idle();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_begin[_now_shoot_ani_begin];
    }
    //***************胜利**************************  
    private void SHOOT_ANI_WIN()
    {
        _now_shoot_ani_win++;
        if (_now_shoot_ani_win >= shoot_win.Length)
        {
            Range_idle();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_win[_now_shoot_ani_win];
    }
    //***************失败**************************  
    private void SHOOT_ANI_FAILD()
    {
        // Like the win clip, this one ends in Range_idle, so after its last frame the object goes
        // back to idling instead of holding that frame.
        _now_shoot_ani_faild++;
        if (_now_shoot_ani_faild >= shoot_faild.Length)
        {
            Range_idle();
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = shoot_faild[_now_shoot_ani_faild];
    }

    //向左
    public void Shoot_left()
    {
        // While the entry clip plays, shooting requests are dropped rather than queued, and
        // nothing replays them later.
        if (_begin)
        {
            return;
        }
        _left = true;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        // The rewind and the sound happen on every call, so a repeated left shot restarts the clip
        // from its top and replays clip_left.
        _now_shoot_ani_left = 0;
        Singleton<AudioManager>.Instance.PlaySound(clip_left);
    }
    //向中
    public void Shoot_middle()
    {
        if (_begin)
        {
            return;
        }
        _left = false;
        _middle = true;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_middle = 0;
        Singleton<AudioManager>.Instance.PlaySound(clip_middle);
    }
    //向右
    public void Shoot_right()
    {
        if (_begin)
        {
            return;
        }
        _left = false;
        _middle = false;
        _right = true;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_right = 0;
        Singleton<AudioManager>.Instance.PlaySound(clip_right);
    }
    //闲置1
    public void Shoot_idle_1()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = true;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_idle_1 = 0;
        // Range_idle lands on this setter about half the time after each finished clip, and
        // clip_idle1 replays on each of those times.
        Singleton<AudioManager>.Instance.PlaySound(clip_idle1);
    }
    //闲置2
    public void Shoot_idle_2()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = true;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_idle_2 = 0;
    }
    //五连发
    public void Shoot_Five()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = false;
        _fiveshoot = true;
        _now_shoot_ani_fiveshoot = 0;
    }
    //怪物出生
    public void Shoot_begin()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = false;
        _begin = true;
        _fiveshoot = false;
        _now_shoot_ani_begin = 0;
    }
    //成功
    public void Shoot_win()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = true;
        _faild = false;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_win = 0;
        // Hides the manager's five-shot effect object. This needs bullemanage, so calling the
        // setter before Start has looked it up throws.
        bullemanage.fiveshooteffect.SetActive(false);
        Singleton<AudioManager>.Instance.PlaySound(clip_win);
    }
    //失败
    public void Shoot_faild()
    {
        _left = false;
        _middle = false;
        _right = false;
        _idle_1 = false;
        _idle_2 = false;
        _win = false;
        _faild = true; ;
        _begin = false;
        _fiveshoot = false;
        _now_shoot_ani_faild = 0;
        bullemanage.fiveshooteffect.SetActive(false);
        Singleton<AudioManager>.Instance.PlaySound(clip_faild);
    }

    //随机获取立正动作
    public void Range_idle()
    {
        // Random.Range with int arguments excludes the upper bound, so idle_clip is 1 or 2 with
        // even odds and one of the two branches always runs.
        int idle_clip = Random.Range(1, 3);


        if (idle_clip == 1)
        {
            Shoot_idle_1();
        }
        else if (idle_clip == 2)
        {
            Shoot_idle_2();
        }
    }
}
