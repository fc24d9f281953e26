// Stand-in for NGUI's layout and scrolling: UIGrid, UIScrollView, UIDragScrollView and SpringPanel.
using UnityEngine;

/// <summary>
/// Lays out its active children in cells, row by row (Horizontal) or column by column (Vertical),
/// starting at the grid's origin and going right and down. Like NGUI, it does so in its first
/// Update and then disables itself, so enabling it again lays the children out again.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Update ()
	{
		Reposition();
		enabled = false;
	}

	public Transform GetChild (int index)
	{
		return transform.GetChild(index);
	}

	public void Reposition ()
	{
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;

			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>
/// Springs its object's local position towards target (NGUI's strength and spring curve), then
/// disables itself on arrival.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update ()
	{
		float delta = Mathf.Min(Time.unscaledDeltaTime, 1f);
		int ms = Mathf.RoundToInt(delta * 1000f);
		float t = 1f - Mathf.Pow(1f - 0.001f * strength, ms);
		Vector3 after = Vector3.Lerp(transform.localPosition, target, t);

		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}
}
