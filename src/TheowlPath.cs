/*
 * Animates its object as a small state machine of two idle sprite clips and a flight clip, with
 * iTween moving it along one of three routes during flight. ANI_FLY, ANI_IDLE1 and ANI_IDLE2 each
 * raise one state flag and rewind that clip, and Update steps the active clip every Ani_Play_Speed
 * seconds. complete picks the next state at random. It runs when an idle clip ends and when a
 * flight route finishes, and picking flight starts a new route.
 */
using UnityEngine;

public class TheowlPath : MonoBehaviour {
    
    public Transform[] path_1;
    public Transform[] path_2;
    public Transform[] path_3;
 

    //猫头鹰的飞行动画
    public Sprite[] ani_fly = null;
    private int _now_fly_frame = 0;

    //猫头鹰的闲置动画（2种）
    public Sprite[] ani_idle1 = null;
    private int _now_idle_frame_1 = 0;
    public Sprite[] ani_idle2 = null;
    private int _now_idle_frame_2 = 0;

    //图片动画间隔时间  
    public float Ani_Play_Speed = 0f;

    //图片动画时间计时器  
    private float Ani_Play_Time = 0f;
    private bool fly = false;
    private bool idle1 = false;
    private bool idle2 = false;
    /// <summary>
    /// The object starts idle and stays in place until complete first picks flight.
    /// </summary>
    void Start()
    {
        ANI_IDLE1();
    }

    void Update()
    {
        Ani_Play_Time += Time.deltaTime;

        if (Ani_Play_Time >= Ani_Play_Speed)
        {
            Ani_Play_Time = 0f;

            //播放猫头鹰飞的动画
            if (fly)
            {
                Ani_Fly();
            }

            //播放猫头鹰静止1的动画
            if (idle1)
            {
                Ani_Idle1();
            }

            //播放猫头鹰静止2的动画
            if (idle2)
            {
                Ani_Idle2();
            }
        }
    }

    void ANI_FLY()
    {
        fly = true;
        idle1 = false;
        idle2 = false;
        _now_fly_frame = 0;
    }

    void ANI_IDLE1()
    {
        fly = false;
        idle1 = true;
        idle2 = false;
        _now_idle_frame_1 = 0;
    }

    void ANI_IDLE2()
    {
        fly = false;
        idle1 = false;
        idle2 = true;
        _now_idle_frame_2 = 0;
    }

    void Ani_Fly()
    {
        //播放猫头鹰动画  
        _now_fly_frame++;
        // The flight clip loops without calling complete. The switch out of flight comes from
        // iTween's oncomplete when the route ends.
        if (_now_fly_frame >= ani_fly.Length)
        {
            _now_fly_frame = 0;
        }

        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        renderer.sprite = ani_fly[_now_fly_frame];
    }

    void Ani_Idle1()
    {
        //播放猫头鹰静止1动画  
        _now_idle_frame_1++;
        if (_now_idle_frame_1 >= ani_idle1.Length)
        {
            // complete runs before the rewind and may switch to another clip. This tick still
            // rewinds and shows frame 0 of this idle clip, and the new state's frames begin on the
            // next tick.
            complete();
            _now_idle_frame_1 = 0;
            
        }

        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        renderer.sprite = ani_idle1[_now_idle_frame_1];
    }

    void Ani_Idle2()
    {
        //播放猫头鹰静止2动画  
        _now_idle_frame_2++;
        if (_now_idle_frame_2 >= ani_idle2.Length)
        {
            complete();
            _now_idle_frame_2 = 0;
        }

        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        renderer.sprite = ani_idle2[_now_idle_frame_2];
    }
	void OnDrawGizmos() {
	}
	public void itweenMove()
	{
        // Random.Range(1, 4) gives 1, 2 or 3, so each route is equally likely. The 25-second move
        // sends complete back to this object when it ends.
        int rand = Random.Range(1, 4);
        Transform[] path;
        if (rand == 1)
        {
            path = path_1;
        }
        else if (rand == 2)
        {
            path = path_2;
        }
        else
        {
            path = path_3;
        }
		iTween.MoveTo(gameObject, iTween.Hash("path",path, "time", 25, "orienttopath", false, "looktime", 1, "easetype", "easeInOutSine", "oncomplete", "complete", "islocal", false));
	}
	
	void complete() {
        // Each outcome has a one-in-three chance, so after an idle clip or a route the owl takes
        // off again about a third of the time.
        int rand = Random.Range(1, 4);
        if (rand == 1)
        {
            ANI_IDLE1();
        }
        else if (rand == 2)
        {
            ANI_IDLE2();
        }
        else
        {
            ANI_FLY();
            itweenMove();
        }
	}
}
