// Stand-in for NGUI's input side: EventDelegate, UIButton, UIToggle, UISlider, UIInput, UIButtonMessage and UICamera.
// A click reaches these as the "OnClick" message that UICamera (here the host) sends to the clicked object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>An inspector-style callback: a method of a script, called by name.</summary>
[System.Serializable]
public class EventDelegate
{
	[System.Serializable]
	public class Parameter
	{
		public Object obj;

		public Parameter () { }
		public Parameter (Object obj) { this.obj = obj; }
	}

	public MonoBehaviour target;
	public string methodName;
	/// <summary>One per parameter of the method, as NGUI's inspector fills them in.</summary>
	public Parameter[] parameters;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		MethodInfo method = FindMethod();
		int count = (method != null) ? method.GetParameters().Length : 0;
		parameters = new Parameter[count];
		for (int i = 0; i < count; ++i) parameters[i] = new Parameter();
	}

	MethodInfo FindMethod ()
	{
		if (target == null) return null;
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (m.Name == methodName) return m;
		return null;
	}

	public bool Execute ()
	{
		MethodInfo method = FindMethod();
		if (method == null) return false;
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; ++i) args[i] = parameters[i].obj;
		method.Invoke(target, args);
		return true;
	}

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i) list[i].Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Like NGUI: a disabled button's collider is off, so it takes no clicks.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	void OnClick ()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

/// <summary>
/// A check box or, with a group number other than 0, a radio button: turning one on turns the
/// other enabled toggles of its group off, and a grouped toggle cannot be turned off directly.
/// </summary>
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value) Set(value); }
	}

	void OnEnable () { list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void OnClick ()
	{
		if (enabled) value = !value;
	}

	void Set (bool state)
	{
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle tog in list.ToArray())
				if (tog != this && tog.group == group) tog.Set(false);
		}
		mIsActive = state;
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	public void Set (float val)
	{
		value = val;
	}
}

/// <summary>A text field: setting value notifies onChange (once, not from inside onChange) and shows it in label.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
			if (label != null) label.text = mValue;
		}
	}
}

/// <summary>On its trigger (a click, a press or a release), sends functionName to target (its own object if none), with the touched object as the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick ()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress (bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send ()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>NGUI's event camera; the host does its job (turning a touch into an OnClick message).</summary>
public class UICamera : MonoBehaviour
{
}
