/*
 * The third star of the set: when current_Fraction reaches max_Fraction itself, the star runs the
 * same fly, grow and shrink sequence. It then lights star 3 on BubbleManager and removes itself.
 */
using UnityEngine;

public class starmoveRight : MonoBehaviour {

	public Transform [] path;

    bool isMoved;
	//bubble 注入
    BubbleManager bubbleManager;
	// Use this for initialization
	void Start () {
		GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
		if(ballController != null){
			// If nothing has the BallController tag, bubbleManager stays null and complete will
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

        // Unlike the other two stars, the threshold here is the full max_Fraction, so a score of
        // 2999 out of 3000 never sends this star.
        if (current_fraction >= (max_fraction ) && !isMoved)
        {
            this.itweenMoveToRight();
           isMoved = true;
        }
        
    }

    void itweenMoveToRight()
    {
        // The path move lasts two seconds and the two scale steps one second each, so the star is
        // destroyed about as the move ends.
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 2, "orienttopath", false, "looktime", 0.6, "easetype", "easeInOutSine"));

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2, 2, 2), "easetype", "easeInOutSine", "time", 1.0, "oncomplete", "scaleComplete"));
    }

    void scaleComplete()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.28f, 0.28f, 0.28f), "easetype", "easeInOutSine", "time", 1.0, "oncomplete", "complete"));
    }
    void complete()
    {
        bubbleManager.setStarImage(3, true);
        Destroy(this.gameObject);
    }
}
