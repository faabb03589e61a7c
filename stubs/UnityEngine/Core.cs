// Stand-in for the Unity engine's objects and frame loop: plain, no renderer; Engine.Run is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj) { return obj is not null && !obj.destroyed; }

		public static void Destroy (Object obj, float t = 0) { Engine.destroys.Add ((obj, Time.time + t)); }

		public static T FindObjectOfType<T> () where T : Component { return FindObjectsOfType<T> ().FirstOrDefault (); }

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.scene.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<T> ()).ToArray ();
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy (original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// The copy is always made active here, unlike Unity, where a clone of an inactive
			// object stays inactive.
			copy.SetActive (true);
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent) {
			GameObject copy = new GameObject (original.name + (parent ? "" : "(Clone)"));
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			copy.transform.SetParent (parent);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component component in original.components.Skip (1)) {
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				if (clone is Behaviour behaviour)
					behaviour.started = false;
				if (clone is MonoBehaviour script)
					script.routines = new List<(IEnumerator, float)> ();
				copy.components.Add (clone);
				clone.Call ("Awake");
			}
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}

		public override string ToString () { return name; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get { return (Transform)components [0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			// Awake runs at once even on an inactive object, unlike Unity, which waits until the
			// object is activated.
			component.Call ("Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> () where T : Component {
			return components.OfType<T> ().Concat (transform.children.SelectMany (child => child.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }

		internal void Call (string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (this, null);
		}
	}

	public class Transform : Component {
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();
		Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// The parent's rotation and scale are ignored, unlike Unity: world position is just the
		/// parent's position plus the local offset.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void SetParent (Transform newParent) {
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = newParent;
			parent?.children.Add (this);
			position = world;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		internal List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)> ();

		public void StartCoroutine (IEnumerator routine) {
			routines.Add ((routine, 0));
			Step (routine);
		}

		public void StopAllCoroutines () { routines.Clear (); }

		internal void Step (IEnumerator routine) {
			if (!routines.Exists (r => r.routine == routine))
				return;
			bool running = routine.MoveNext ();
			int index = routines.FindIndex (r => r.routine == routine);
			if (index < 0)
				return;
			if (running)
				routines [index] = (routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0));
			else
				routines.RemoveAt (index);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		internal static int frame;
		/// <summary>
		/// Time.time here is the frame count times a fixed 0.02 s and ignores timeScale; in Unity
		/// frame lengths vary and time is scaled.
		/// </summary>
		public static float time { get { return frame * deltaTime; } }
	}

	/// <summary>The host's frame loop, not Unity API: fixed 0.02 s frames.</summary>
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)> ();

		public static void Run (float seconds) {
			for (int frames = (int)Math.Round (seconds / Time.deltaTime); frames > 0; frames--)
				Frame ();
		}

		static bool Live (Behaviour behaviour) { return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy; }

		static void Frame () {
			Time.frame++;
			var behaviours = Object.FindObjectsOfType<Behaviour> ();
			foreach (var behaviour in behaviours.Where (b => !b.started)) {
				if (Live (behaviour)) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
			}
			foreach (string method in new[] { "FixedUpdate", "Update" })
				foreach (var behaviour in behaviours)
					if (Live (behaviour) && behaviour.started)
						behaviour.Call (method);
			foreach (var behaviour in behaviours.OfType<MonoBehaviour> ())
				foreach (var (routine, resumeAt) in behaviour.routines.ToArray ())
					if (Live (behaviour) && resumeAt <= Time.time + 1e-4f)
						behaviour.Step (routine);
			foreach (var due in destroys.Where (d => d.time <= Time.time + 1e-4f).ToArray ()) {
				destroys.Remove (due);
				Remove (due.obj);
			}
		}

		internal static void Remove (Object obj) {
			obj.destroyed = true;
			if (obj is GameObject go) {
				scene.Remove (go);
				go.components.ForEach (component => component.destroyed = true);
				go.transform.children.ToList ().ForEach (child => Remove (child.gameObject));
			} else if (obj is Component component)
				component.gameObject.components.Remove (component);
		}
	}
}
