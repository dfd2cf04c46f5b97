// Replacement for NGUI: the widgets, slider, button, scroll view and the two tweens that the scripts use.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	float current;

	/// <summary>
	/// Kept within 0..1.
	/// </summary>
	public float value {
		get { return current; }
		set { current = System.Math.Clamp (value, 0f, 1f); }
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIScrollView : MonoBehaviour
{
	public bool isDragging;

	/// <summary>
	/// Sent by the input while the list is dragged.
	/// </summary>
	void OnDrag (bool dragging)
	{
		isDragging = dragging;
	}
}

/// <summary>
/// Moves its factor toward 1 (PlayForward) or 0 (PlayReverse) over duration seconds of frames, from the
/// current point; duration 0 jumps at once. It stays idle until played.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;
	int direction;

	public void PlayForward () { Play (1); }

	public void PlayReverse () { Play (-1); }

	void Play (int dir)
	{
		direction = dir;
		if (duration <= 0f)
			Move (dir);
	}

	void Update ()
	{
		if (direction != 0)
			Move (direction * Time.deltaTime / duration);
	}

	void Move (float delta)
	{
		factor = System.Math.Clamp (factor + delta, 0f, 1f);
		if (factor == (direction > 0 ? 1f : 0f))
			direction = 0;
		Apply (factor);
	}

	protected abstract void Apply (float factor);
}

/// <summary>
/// Tweens the object's UIWidget alpha.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Apply (float factor)
	{
		GetComponent<UIWidget> ().alpha = from + (to - from) * factor;
	}
}

/// <summary>
/// Tweens the object's localScale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply (float factor)
	{
		transform.localScale = Vector3.Lerp (from, to, factor);
	}
}
