// Stand-in for the engine (Unity): UI components, events and pointer triggers. Nothing is drawn; the host
// taps them (Host.Click) or sends pointer messages.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Events, UI components and pointer triggers that keep state and call their listeners but draw
	/// nothing and take no real input.
	/// </summary>
	public class UnityEvent
	{
		event Action calls;
		public void AddListener(Action call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T>
	{
		event Action<T> calls;
		public void AddListener(Action<T> call) => calls += call;
		public void Invoke(T arg) => calls?.Invoke(arg);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool value;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

		// Setting a new value fires onValueChanged.
		public bool isOn
		{
			get => value;
			set
			{
				if (this.value == value) return;
				this.value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { }
	public enum EventTriggerType { PointerDown, PointerUp }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
		public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers)
				if (entry.eventID == id) entry.callback.Invoke(eventData);
		}
	}
}
