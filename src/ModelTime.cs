/*
 * Deactivates its own GameObject when TweenScalcomplete is called.
 */
using UnityEngine; 

public class ModelTime : MonoBehaviour
{
    public void TweenScalcomplete()
    {

        this.gameObject.SetActive(false);

    }

}
