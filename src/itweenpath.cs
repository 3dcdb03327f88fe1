/*
 * Flies its object along path toward the play button when startMove is called, then hands over to
 * the main play scene. complete shows the button's heart, hides this object and asks MainMenu to
 * remove its ads view. Then, 0.8 seconds later, showNext destroys the object and loads
 * MainPlayScene.
 */
using UnityEngine;

public class itweenpath : MonoBehaviour {

	//建立路径
	public Transform[] path;

	public GameObject HeartImage;

    //开始游戏button
    public GameObject PlayButton;

    public GameObject heart_effect;


    GameObject root;
    MainMenu mainMenu;
    GameObject buttonheartobj;
    public AudioClip btn_click;

    GameObject canvas;
	// Use this for initialization
	void Start () {

        
        // MainMenu is taken from the parent of the object named HeaderBackground 1, and
        // buttonheart must be a child of PlayButton; if either is absent, Start throws.
        root = GameObject.Find("HeaderBackground 1").transform.parent.gameObject;
        mainMenu = root.GetComponent<MainMenu>();
        
        buttonheartobj = PlayButton.transform.Find("buttonheart").gameObject;
        
	}

	//场景中显示路径
	void OnDrawGizmos() {
		iTween.DrawPath(path);
	}
	
	public void startMove()
	{
        Singleton<AudioManager>.Instance.PlaySound(btn_click);
		// Move and scale both last 1.3 seconds, so the object reaches full size as it arrives and
		// complete fires.
		iTween.MoveTo(gameObject, iTween.Hash("path",path  , "time", 1.3, "orienttopath", false, "looktime", 0.6, "easetype", "easeInOutSine", "oncomplete", "complete"));
		iTween.ScaleTo(gameObject, iTween.Hash("Scale",new Vector3(1.0f,1.0f,1.0f),"time", 1.3, "orienttopath", false, "easetype", "easeInQuart"));
	}
	
	void complete() {
		buttonheartobj.SetActive(true);
		gameObject.SetActive(false);

        mainMenu.DestroyAdsView();
        Invoke("showNext", 0.8f);
	}

	void showNext(){
        Destroy(gameObject);
		Application.LoadLevel("MainPlayScene");

	}
	
	void completeone()
	{
		GameObject effect = Instantiate(heart_effect);
		// The effect takes the heart's x and y but keeps its own z.
		effect.transform.position = new Vector3(buttonheartobj.transform.position.x , buttonheartobj.transform.position.y,  effect.transform.position.z);
		effect.SetActive(true);
		
		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		particle.Play();
	}
}
