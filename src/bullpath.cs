using UnityEngine;

/// <summary>
/// Holds the three routes a bubble takes near the shooter; itweenMove moves the given object rather
/// than this one.
/// </summary>
public class bullpath : MonoBehaviour {
	//建立路径
	public Transform[] path;
    public Transform[] path_back;
    public Transform[] path_shoot;
	//场景中显示路径
	void OnDrawGizmos() {
		iTween.DrawPath(path);
	}
    //type 1 进入射击泡泡   type 2后退泡泡  type 3 射击泡泡

    public void itweenMove(GameObject bubble, int type)
	{
        if (type == 1)
        {
            // Only the entering move and the shot send a callback, and those messages go to bubble,
            // not to this component.
            iTween.MoveTo(bubble, iTween.Hash("path", path, "time", 0.5, "orienttopath", false, "looktime", 0.6, "easetype", "easeInOutSine", "oncomplete", "complete", "islocal", false));
        }
        else if (type == 2)
        {
            iTween.MoveTo(bubble, iTween.Hash("path", path_back, "time", 0.5, "orienttopath", false, "looktime", 0.6, "easetype", "easeInOutSine", "islocal", false));
        }
        else if (type == 3)
        {
            // The shot route takes 0.05 s, so canShootbull reaches bubble almost at once.
            iTween.MoveTo(bubble, iTween.Hash("path", path_shoot, "time", 0.05, "orienttopath", false, "looktime", 0.1, "easetype", "easeInOutSine", "oncomplete", "canShootbull", "islocal", false));
        }

	}
	
}
