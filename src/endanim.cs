/*
 * At start, finds the guide and target panels under UI Root and the BubbleManager on Controller.
 * closeAnimation can then dismiss the level target panel, and playDialogShow plays a sound.
 */
using UnityEngine;

public class endanim : MonoBehaviour {

    public AudioClip dialog_show;

    private GameObject GameTargetPanel;

    private   GameObject canvas;
    private  GameObject panel_guide;
    private GameObject Controller;
    BubbleManager manager;
	// Use this for initialization
	void Start () {
        canvas = GameObject.Find("UI Root");
        panel_guide = canvas.transform.Find("Panel_guide").gameObject;
        GameTargetPanel = canvas.transform.Find("GameTargetPanel").gameObject;
        Controller = GameObject.Find("Controller"); ;
        manager = Controller.GetComponent<BubbleManager>();
	}

    public void closeAnimation() { 
        if(GameTargetPanel.activeSelf == true)
        {
           
            GameTargetPanel.SetActive(false);
            // Only a dismissal while isFirstTouch is set opens the guide panel and clears the
            // flag; later dismissals end guide mode instead. Nothing happens if the target panel
            // is already hidden.
            if (manager.isFirstTouch)
            {
                manager.isFirstTouch = false;
                panel_guide.SetActive(true);
              
            }
            else {
                manager.isGuide = false;
            }
        }
       
        
    }

    public void playDialogShow() { 
        Singleton<AudioManager>.Instance.PlaySound(dialog_show);
    }

}
