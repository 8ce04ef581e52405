// Stand-in for the Unity UI and event types: they keep their state and call their listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			calls.Add (call);
		}

		public void RemoveAllListeners ()
		{
			calls.Clear ();
		}

		public void Invoke ()
		{
			foreach (UnityAction a in calls.ToArray ()) {
				a ();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call)
		{
			calls.Add (call);
		}

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> a in calls.ToArray ()) {
				a (arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Not clamped and raises no event; Unity's Slider keeps value between minValue and
		/// maxValue, 0 and 1 by default, and raises onValueChanged when it changes.
		/// </summary>
		public float value;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on;
		public ToggleEvent onValueChanged = new ToggleEvent ();

		// A change raises onValueChanged.
		public bool isOn {
			get { return on; }
			set {
				if (on != value) {
					on = value;
					onValueChanged.Invoke (value);
				}
			}
		}
	}
}
