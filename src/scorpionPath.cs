/*
 * At start, sends its object along path over time seconds, and draws the path as gizmos in the
 * editor.
 */
using UnityEngine;

public class scorpionPath : MonoBehaviour
{
    //建立路径
    public Transform[] path;
    public float time;

    void Start() {
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", time, "orienttopath", false, "islocal", false, "looktime", 0.6, "easetype", "easeInOutSine", "oncomplete", "complete"));
    }
    //场景中显示路径
    void OnDrawGizmos()
    {
        iTween.DrawPath(path);
    }
}
