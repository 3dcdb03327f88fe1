/*
 * Shows one numeric statistic in the Text component on the same object, choosing the statistic by
 * the object's name. Start seeds hearts or coins from GameDataManager, then Update refreshes the
 * value from Commondata's static fields about once per second. An object whose name matches no
 * branch keeps its previous value, which starts at 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Gamedata : MonoBehaviour
{
    private int number;
    private float add_time = 0;
    void Start()
    {
        if (gameObject.name == "Text_heart")
        {
            number = GameDataManager.Instance.getHeartNumber();
        }
        else if (gameObject.name == "Text_coin")
        {
            number = GameDataManager.Instance.getCoinCountNumber();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Accumulates frame time so the text is rebuilt roughly once a second rather than every
        // frame.
        add_time += Time.deltaTime;
        if (add_time >= 1)
        {
            // Resetting to 0 rather than subtracting 1 drops the overshoot, so a frame landing at
            // 1.02 seconds starts the next second from zero.
            add_time = 0;
            updateText();
        }
    }

    void updateText()
    {
        if (gameObject.name == "Text_heart")
        {
            if (Commondata.current_heart_num < 5)
            {
                number = GameDataManager.Instance.getSurplusTime();
            }
            number = Commondata.current_heart_num;
        }
        else if (gameObject.name == "Text_coin")
        {
            number = Commondata.current_coin_number;
        }
        else if (gameObject.name == "TextReward")
        {
            number = Commondata.current_level_add_coin;
        }
        else if (gameObject.name == "TextFenshu")
        {
            // The int cast truncates the score, so 12.9 is displayed as 12.
            number = (int)Commondata.current_Fraction;
        }
        else if (gameObject.name == "scoreText")
        {
            number = (int)Commondata.max_Fraction;
        }

        Text textview = gameObject.GetComponent<Text>();
        // Concatenating with an empty string turns the integer into its decimal text.
        textview.text = "" + number;
    }

}
