/*
 * Watches the shared score in Commondata. The first time current_Fraction reaches a third of
 * max_Fraction, it flies this star along path while growing it to double size. Then it shrinks the
 * star, tells BubbleManager to light star 1 and destroys itself.
 */
using UnityEngine;

public class starmoveLeft : MonoBehaviour {
	public Transform [] path;

    bool isMoved;
	//bubble 注入
    BubbleManager bubbleManager;
	// Use this for initialization
	void Start () {
		GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
		if(ballController != null){
			// If no object has the BallController tag, bubbleManager stays null and complete will
			// throw.
			this.bubbleManager = ballController.GetComponent<BubbleManager>();
		}
        isMoved = false;
	}
	//场景中显示路径
	void OnDrawGizmos() {
		iTween.DrawPath(path);
	}
    void Update()
    {
        //获取当前的状态
        float current_fraction = Commondata.current_Fraction;
        float max_fraction = Commondata.max_Fraction;

        // With max_Fraction 3000 this triggers at 1000. isMoved keeps it to a single start even
        // while the score stays above that mark.
        if (current_fraction >= (max_fraction / 3) && !isMoved)
        {
            this.itweenMoveToLeft();
            isMoved = true;
        }

    }
    void itweenMoveToLeft()
    {

        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 2, "orienttopath", false, "looktime", 0.6, "easetype", "easeInOutSine"));

        // The grow takes one second and its oncomplete starts the shrink, which takes another
        // second before complete runs.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2,2, 2), "easetype", "easeInOutSine", "time", 1.0,"oncomplete", "scaleComplete"));
    }
    void scaleComplete()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.28f, 0.28f, 0.28f), "easetype", "easeInOutSine", "time", 1.0, "oncomplete", "complete"));
    }
    void complete()
    {
        bubbleManager.setStarImage(1,true);
        Destroy(this.gameObject);
    }
}
