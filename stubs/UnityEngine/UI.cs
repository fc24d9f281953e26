// Stand-in for Unity's UnityEngine.UI widgets (Text, Image, RawImage, Button): plain components holding values.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; public Color color = Color.white; }
	public class Image : MonoBehaviour { public Sprite sprite; public Color color = Color.white; }
	public class RawImage : MonoBehaviour { public Texture texture; public Color color = Color.white; }
	/// <summary>
	/// Nothing here raises onClick when the button is clicked, unlike Unity's Button.
	/// </summary>
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
