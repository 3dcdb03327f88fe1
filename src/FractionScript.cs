/*
 * Draws a number of up to three digits with sprites on the child objects num1, num2 and num3, then
 * floats the object up and destroys it. setNumber is the entry point: it stores the value, draws
 * the digits and starts the motion.
 */
using UnityEngine;

public class FractionScript : MonoBehaviour
{

    GameObject num1;
    GameObject num2;
    GameObject num3;

    public Sprite[] sprite_array;

    int fraction_num = 0;
    void RemoveSprite()
    {
        // iTween calls complete by name when the 80-unit, 0.5 s rise ends, so renaming that method
        // stops the destroy.
        iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.position.y + 80f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "complete"));
    }
    void complete()
    {
        Destroy(gameObject);
    }

    public void setNumber(int num)
    {
        fraction_num = num;
        showDigits();
        RemoveSprite();
    }

    /// <summary>
    /// sprite_array is indexed by digit, so it needs sprites for 0 to 9. For example, 47 shows 0,
    /// 4, 7 and 305 shows 3, 0, 5, while values of 1000 or more leave the sprites as they were.
    /// </summary>
    void showDigits()
    {
        int fraction = fraction_num;

        num1 = transform.Find("num1").gameObject;
        num2 = transform.Find("num2").gameObject;
        num3 = transform.Find("num3").gameObject;

        SpriteRenderer num1_sprite = num1.GetComponent<SpriteRenderer>();
        SpriteRenderer num2_sprite = num2.GetComponent<SpriteRenderer>();
        SpriteRenderer num3_sprite = num3.GetComponent<SpriteRenderer>();
        if (fraction < 10)
        {
            num1_sprite.sprite = sprite_array[0];
            num2_sprite.sprite = sprite_array[0];
            num3_sprite.sprite = sprite_array[fraction];
        }
        else if (fraction < 100)
        {
            num1_sprite.sprite = sprite_array[0];
            num2_sprite.sprite = sprite_array[fraction / 10];
            num3_sprite.sprite = sprite_array[fraction % 10];
        }

        else if (fraction < 1000)
        {
            num1_sprite.sprite = sprite_array[fraction / 100];
            num2_sprite.sprite = sprite_array[(fraction % 100) / 10];
            num3_sprite.sprite = sprite_array[(fraction % 100) % 10];
        }
    }








}
