// Stands in for Unity, which is not on these machines; no part of the game.
// The objects and their components, and the player loop that the host (the example) runs a frame at
// a time: it sends Awake, Start, Update and the trigger messages by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Unlike Unity, only a GameObject can be copied here: children are not copied, and each
		/// component is a shallow memberwise copy, so its fields still point at the original's
		/// objects and events.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject, copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.SetActive (source.activeSelf);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			foreach (Component component in source.components.Where (c => !(c is Transform))) {
				Component clone = component.Copy ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
				copy.components.Add (clone);
			}
			return copy as T;
		}

		/// <summary>
		/// Unlike Unity, which can also destroy a single component, only a GameObject is removed
		/// here; for any other Object the timer has no owner and is dropped without running.
		/// </summary>
		public static void Destroy (Object obj, float t = 0) {
			GameObject gameObject = obj as GameObject;
			Engine.timers.Add (new Engine.Timer { due = Time.time + t, owner = gameObject, run = () => Engine.objects.Remove (gameObject) });
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable is sent when the object is shown or hidden.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public Component GetComponent (Type type) => components.FirstOrDefault (type.IsInstanceOfType);

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag (string tag) => gameObject.tag == tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal Component Copy () => (Component)MemberwiseClone ();
	}

	/// <summary>position and localPosition are one value: there is no hierarchy of places. parent only
	/// hides a child along with its parent.</summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent;
		public Vector3 localPosition { get => position; set => position = value; }
		public void Translate (Vector3 translation) { position += localRotation * translation; }
		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, 0); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.timers.Add (new Engine.Timer { due = Time.time + time, rate = repeatRate, owner = gameObject, run = () => Engine.Send (this, methodName) });
		}
	}

	public class Collider : Component {
		public Vector3 size;
		public bool isTrigger;
	}

	public class Rigidbody : Component { }

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown (KeyCode key) => Engine.keys.Contains (key);
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>The player loop, for the host to run: Frame(seconds) is one frame of that length.</summary>
	public static class Engine {
		internal class Timer { public float due, rate; public GameObject owner; public Action run; }
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Timer> timers = new List<Timer> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		/// <summary>What a new process starts with.</summary>
		public static void Reset () {
			objects.Clear ();
			timers.Clear ();
			contacts.Clear ();
			keys.Clear ();
			Time.time = 0;
			Time.timeScale = AudioListener.volume = 1;
			Platform.calls.Clear ();
			SceneManager.pending = -1;
		}

		public static void Press (KeyCode key) { keys.Add (key); }

		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Wake ();
			Triggers ();
			foreach (MonoBehaviour behaviour in Behaviours ())
				if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send (behaviour, "Update");
			foreach (Timer timer in timers.ToArray ()) {
				if (!objects.Contains (timer.owner)) timers.Remove (timer);
				else if (timer.due <= Time.time) {
					if (timer.rate > 0) timer.due += timer.rate;
					else timers.Remove (timer);
					timer.run ();
				}
			}
			keys.Clear ();
			EndOfFrame ();
		}

		/// <summary>Carries out a scene load that was asked for: the old objects go, the host builds the
		/// new scene, and its behaviours get Awake, then Start.</summary>
		public static void EndOfFrame () {
			while (SceneManager.pending >= 0) {
				SceneManager.loadedLevel = SceneManager.pending;
				SceneManager.pending = -1;
				objects.Clear ();
				timers.Clear ();
				contacts.Clear ();
				SceneManager.build (SceneManager.scenes[SceneManager.loadedLevel]);
				Wake ();
			}
		}

		static List<MonoBehaviour> Behaviours () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void Wake () {
			List<MonoBehaviour> behaviours = Behaviours ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.awoken)) {
				behaviour.awoken = true;
				Send (behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
		}

		/// <summary>Each trigger that overlaps another active collider gets OnTriggerEnter, then
		/// OnTriggerStay each frame, then OnTriggerExit when they part.</summary>
		static void Triggers () {
			List<Collider> colliders = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider> ()).ToList ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider trigger in colliders.Where (c => c.isTrigger))
				foreach (Collider other in colliders.Where (c => c.gameObject != trigger.gameObject && Overlap (c, trigger)))
					now.Add ((trigger, other));
			foreach ((Collider, Collider) pair in now)
				SendAll (pair.Item1.gameObject, contacts.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Item2);
			foreach ((Collider, Collider) pair in contacts.Except (now))
				if (pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) SendAll (pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
			contacts = now;
		}

		static bool Overlap (Collider a, Collider b) {
			Vector3 distance = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
			return Math.Abs (distance.x) < reach.x && Math.Abs (distance.y) < reach.y && Math.Abs (distance.z) < reach.z;
		}

		static void SendAll (GameObject target, string message, object argument) {
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour> ().ToList ()) Send (behaviour, message, argument);
		}

		/// <summary>Calls the method of that name, private or public, as Unity's messages do.</summary>
		internal static void Send (MonoBehaviour target, string message, params object[] arguments) {
			MethodInfo method = target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (target, method.GetParameters ().Length == 0 ? null : arguments);
		}
	}
}
