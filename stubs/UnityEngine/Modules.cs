// Stand-in for the Unity engine's modules that the scripts call: physics, navigation, animation, audio,
// saved settings, scenes and UI. Plain: nothing is drawn or played, sounds and links are logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 direction, Color color) { }
	}

	/// <summary>A sphere of radius around its transform.</summary>
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit ();
			float nearest = maxDistance;
			Vector3 forward = direction.normalized;
			foreach (Collider collider in Object.FindObjectsOfType<Collider> ()) {
				Vector3 toCentre = collider.transform.position - origin;
				float centreDistance = toCentre.magnitude;
				float along = toCentre.x * forward.x + toCentre.y * forward.y + toCentre.z * forward.z;
				float offAxisSquared = centreDistance * centreDistance - along * along;
				float radiusSquared = collider.radius * collider.radius;
				if (centreDistance <= collider.radius || along < 0 || offAxisSquared > radiusSquared)
					continue;
				float distance = along - MathF.Sqrt (radiusSquared - offAxisSquared);
				if (distance <= nearest) {
					nearest = distance;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>
		/// Nothing integrates velocity here, so the body never moves; ForceMode is ignored and
		/// every force is taken as an impulse.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) { velocity += force / mass; }
	}

	public enum ForceMode { Impulse }

	/// <summary>Each state's clip lasts 1 s, then the base state "Locomotion" returns.</summary>
	public class Animator : Behaviour {
		string state = "Locomotion";
		float enteredAt;

		public void SetFloat (string name, float value) { }

		public void SetTrigger (string name) {
			state = name;
			enteredAt = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			if (Time.time - enteredAt >= 1)
				state = "Locomotion";
			return new AnimatorStateInfo { name = state, normalizedTime = Time.time - enteredAt };
		}
	}

	public struct AnimatorStateInfo {
		internal string name;
		public float normalizedTime;
		public bool IsName (string name) { return this.name == name; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Debug.Log (gameObject.name + " plays " + clip.name); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory for the process only, unlike Unity, which saves them to disk.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return values.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Application {
		public static string identifier = "com.example.shooter";
		public static void Quit () { Debug.Log ("Application quits"); }
		public static void OpenURL (string url) { Debug.Log ("Opens " + url); }
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}

	public class Sprite : Object { }
}

namespace UnityEngine.AI {

	public struct NavMeshHit {
		public Vector3 position;
	}

	/// <summary>The whole world is one flat walkable floor at y = 0.</summary>
	public static class NavMesh {
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = new Vector3 (sourcePosition.x, 0, sourcePosition.z) };
			return Math.Abs (sourcePosition.y) <= maxDistance;
		}
	}

	/// <summary>Moves straight to its destination at speed per second while not stopped.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, acceleration = 8;
		public Vector3 velocity;
		bool hasDestination, isStopped;
		Vector3 target;

		public Vector3 destination { get { return hasDestination ? target : transform.position; } }
		public float remainingDistance { get { return hasDestination ? Vector3.Distance (transform.position, target) : 0; } }
		public Vector3 desiredVelocity { get { return isStopped ? Vector3.zero : (destination - transform.position).normalized * speed; } }

		public bool SetDestination (Vector3 point) {
			target = point;
			hasDestination = true;
			return true;
		}

		public void Stop () { isStopped = true; }
		public void Resume () { isStopped = false; }

		/// <summary>
		/// acceleration is never used here: the agent moves at full speed from the first frame,
		/// unlike Unity.
		/// </summary>
		void Update () {
			float step = speed * Time.deltaTime;
			if (!isStopped)
				transform.position = remainingDistance <= step ? destination : transform.position + (target - transform.position).normalized * step;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = Color.white;
	}

	public class Button : Component { }
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene active;

		/// <summary>Destroys every object and makes that scene the active one.</summary>
		public static void LoadScene (string sceneName) {
			// Objects go at once, unlike Unity, where the load completes at the next frame.
			Engine.scene.ToList ().ForEach (Engine.Remove);
			Engine.destroys.Clear ();
			active = new Scene { name = sceneName };
		}

		public static Scene GetActiveScene () { return active; }
	}
}
