/*
 * Shows the count of one power-up on the UILabel it is attached to, picking the clour or clean
 * counter by the GameObject's name. Start copies the stored count from GameDataManager into the
 * shared Commondata counter, and ChangeTextnum then writes that counter to the label.
 * ChangeTextnum is public and can be called again to refresh the label.
 */
using UnityEngine;

public class Propsscript : MonoBehaviour
{



    private UILabel countLabel;


    void Start()
    {
        
        this.countLabel = this.gameObject.GetComponent<UILabel>();
        if (this.gameObject.name == "Image_clour")
        {
            Commondata.current_clourbull_num = Singleton<GameDataManager>.Instance.getNumClourBull();
        }
        else if (this.gameObject.name == "Image_clean")
        {
            Commondata.current_cleanbull_num = Singleton<GameDataManager>.Instance.getNumCleanBull();
        }
        this.ChangeTextnum();
        
    }
    //更新道具数量显示
    public void ChangeTextnum()
    {

        // Both counters are clamped, not only the one shown, so a negative value is stored back as
        // 0 for every label.
        if (Commondata.current_clourbull_num < 0)
        {
            Commondata.current_clourbull_num = 0;
        }
        else
        {
        }
        if (Commondata.current_cleanbull_num < 0)
        {
            Commondata.current_cleanbull_num = 0;
        }
        else
        {
        }
        // A name that matches neither branch leaves the label text unchanged.
        if (this.gameObject.name == "Image_clour")
        {
            this.countLabel.text = Commondata.current_clourbull_num.ToString();
        }
        else if (this.gameObject.name == "Image_clean")
        {
            this.countLabel.text = Commondata.current_cleanbull_num.ToString();
        }

    }

}
