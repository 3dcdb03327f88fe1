/*
 * Moves its object along one of three waypoint routes with iTween while looping a flight sprite
 * clip; each finished route picks the next one at random.
 */
using UnityEngine;

public class TheBeesPath : MonoBehaviour {
	//建立路径
	public Transform[] path_1;
    public Transform[] path_2;
    public Transform[] path_3;

    //飞行动画  
    public Sprite[] ani_fly = null;
    private int _now_fly_frame = 0;

    //图片动画间隔时间  
    public float Ani_Play_Speed = 0f;

    //图片动画时间计时器  
    private float Ani_Play_Time = 0f;

	
	void Start () {

        itweenMove(1);
	}
	
	
	void Update () {
        Ani_Play_Time += Time.deltaTime;
        if (Ani_Play_Time >= Ani_Play_Speed)
        {
            Ani_Play_Time = 0f;
            playFlyAnimation();
        }
	}

    private void playFlyAnimation()
    {
        //播放动画  
        _now_fly_frame++;
        // The wrap to 0 keeps the clip looping; because the counter is bumped first, index 0 shows
        // only after a wrap.
        if (_now_fly_frame >= ani_fly.Length)
        {
            _now_fly_frame = 0;
        }
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        renderer.sprite = ani_fly[_now_fly_frame];
    }
	void OnDrawGizmos() {
	}
	
	public void itweenMove(int type)
	{
        Transform[] path;
        if (type == 1)
        {
            path = path_1;
        }
        else if (type == 2)
        {
            path = path_2;
        }
        else
        {
            path = path_3;
        }
        // Each route takes 15 seconds in world space, then iTween sends complete to this object,
        // which starts another route, so the flight never stops.
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 15, "orienttopath", false, "looktime", 7, "easetype", "easeInOutSine", "oncomplete", "complete", "islocal", false));
	}
	
	void complete() {
        // Values run from 1 to 4, and both 3 and 4 fall to the else branch in itweenMove, so
        // path_3 is chosen half the time and the other routes a quarter each.
        int rand = Random.Range(1, 5);
        itweenMove(rand);
	}
}
