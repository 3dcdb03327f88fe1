/*
 * Spawns the three star prefabs at their anchor transforms once per level load.
 * Commondata.LevelLoaded_starManager works as a latch: Start arms it, and Update spawns the stars
 * and disarms it when LevelLoaded is set. Whenever LevelLoaded goes false the latch is rearmed, so
 * the next load spawns a fresh set.
 */
using UnityEngine;

public class starManager : MonoBehaviour {
	
	public GameObject starLeft;
	public GameObject starMiddle;
	public GameObject starRight;
	
	//生成坐标
	public Transform starLeftTransform;
	public Transform starMiddleTransform;
	public Transform starRightTransform;
	
	GameObject leftobj = null;
	GameObject middleobj = null;
	GameObject rightobj = null;
	// Use this for initialization
	
	void Start () {

        
        Commondata.LevelLoaded_starManager = true;
        leftobj = null;
        middleobj = null;
        rightobj = null;
	}

    void createStar()
    {
        // The clone references are kept so destroyObj can remove whichever of them still exist.
        leftobj = (GameObject)Instantiate(starLeft, starLeftTransform.transform.position, starLeftTransform.transform.rotation);
        middleobj = (GameObject)Instantiate(starMiddle, starMiddleTransform.transform.position, starMiddleTransform.transform.rotation);
        rightobj = (GameObject)Instantiate(starRight, starRightTransform.transform.position, starRightTransform.transform.rotation);
    
    }
    void destroyObj()
    {
        
        if (leftobj != null)
        {
            Destroy(leftobj);
        }
        if (middleobj != null)
        {
            Destroy(middleobj);
        }
        if (rightobj != null)
        {
            Destroy(rightobj);
        }
    }
	
    void Update()
    {
        // Both checks run every frame. While LevelLoaded stays true the latch stays off, so the
        // stars are not respawned each frame.
        if(Commondata.LevelLoaded && Commondata.LevelLoaded_starManager)
        {
            createStar();
            Commondata.LevelLoaded_starManager = false;
        }
        if (!Commondata.LevelLoaded)
        {
            Commondata.LevelLoaded_starManager = true;

           
        }
       
    }
}
