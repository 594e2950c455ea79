// Stands in for Unity's UI, which is not on these machines; no part of the game.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public class UnityEvent {
		Action listeners;
		public void AddListener (Action call) { listeners += call; }
		public void Invoke () { listeners?.Invoke (); }
	}

	public class UnityEvent<T0> {
		Action<T0> listeners;
		public void AddListener (Action<T0> call) { listeners += call; }
		public void Invoke (T0 arg0) { listeners?.Invoke (arg0); }
	}
}

namespace UnityEngine {

	public class Sprite : Object { }
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Selectable : Component {
		public bool interactable = true;
		public Image image => GetComponent<Image> ();
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent ();
	}

	/// <summary>value stays within 0..1, and every change of it, a script's too, calls onValueChanged.</summary>
	public class Slider : Selectable {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float> ();

		public float value {
			get => current;
			set {
				value = Math.Clamp (value, 0, 1);
				if (value == current) return;
				current = value;
				onValueChanged.Invoke (value);
			}
		}
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
		public static EventSystem current = new EventSystem ();
		public GameObject currentSelectedGameObject;
	}
}
