// Stand-in for the NGUI user-interface plug-in: not the real library; its widgets only keep the
// values the game sets (text, sprite names, textures, progress), nothing is drawn. The tweeners
// really run: an enabled UITweener advances its factor by Time.deltaTime / duration in Update, as
// Once (then disables itself), Loop or PingPong, and samples its value linearly between from and to.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	protected float factor;
	int direction = 1;

	// Plays from where the tween is towards its end; it does not rewind (as NGUI's PlayForward).
	public void PlayForward()
	{
		direction = 1;
		enabled = true;
	}

	protected void Restart()
	{
		factor = 0f;
		direction = 1;
		enabled = true;
	}

	void Update()
	{
		factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
		if (style == Style.Loop) factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 2f - factor; direction = -1; }
			else if (factor < 0f) { factor = -factor; direction = 1; }
		}
		else if (factor >= 1f)
		{
			factor = 1f;
			Sample(factor);
			enabled = false;
			return;
		}
		Sample(factor);
	}

	protected abstract void Sample(float f);
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;   // Euler angles of the local rotation

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = go.GetComponent<TweenRotation>();
		if (comp == null) comp = go.AddComponent<TweenRotation>();
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.duration = duration;
		comp.Restart();
		if (duration <= 0f) { comp.Sample(1f); comp.enabled = false; }
		return comp;
	}

	protected override void Sample(float f)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = from + (to - from) * f;
	}
}
