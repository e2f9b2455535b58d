// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		/// <summary>
		/// Holds only listeners added at run time; Unity's UnityEvent also calls persistent
		/// listeners set in the Inspector.
		/// </summary>
		[SerializeField] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[SerializeField] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
	}

	public class Image : Graphic
	{
		public Sprite sprite, overrideSprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		/// <summary>
		/// There is no click handling here; Unity's Button invokes onClick on a pointer click when
		/// it is active and interactable.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}
