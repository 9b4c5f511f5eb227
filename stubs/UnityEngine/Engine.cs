// Stand-in for the Unity engine (not Unity itself): the objects, components and player loop that the
// game's scripts and the example host call, and no more. Every object here is a UI object, so its
// transform is a RectTransform. The host runs the loop by calling Engine.Frame() once a frame.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Clones a GameObject with its children and components; the clone is active if the original is.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			return (T)(Object)(original as GameObject).Clone();
		}
	}

	public class GameObject : Object {

		private List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<RectTransform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>(){
			foreach(Component c in components){
				if(c is T t){
					return t;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Runs Awake/OnEnable or OnDisable at once on the behaviours below that turn on or off.
		/// </summary>
		public void SetActive(bool value){
			activeSelf = value;
			Refresh();
		}

		internal void Refresh(){
			foreach(Component c in components.ToArray()){
				(c as MonoBehaviour)?.Refresh();
			}
			foreach(Transform child in transform.children.ToArray()){
				child.gameObject.Refresh();
			}
		}

		internal GameObject Clone(){
			GameObject g = new GameObject(name);
			g.activeSelf = activeSelf;
			g.components.Clear();
			foreach(Component c in components){
				Component k = c.CloneTo(g);
				g.components.Add(k);
				if(c == transform){
					g.transform = (Transform)k;
				}
			}
			foreach(Transform child in transform.children){
				child.gameObject.Clone().transform.SetParent(g.transform, false);
			}
			return g;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CloneTo(GameObject g){
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Transform : Component {

		internal List<Transform> children = new List<Transform>();

		public Vector2 position;
		public Transform parent { get; private set; }

		/// <summary>
		/// Finds a direct child by name, or null.
		/// </summary>
		public Transform Find(string n){
			foreach(Transform child in children){
				if(child.gameObject.name == n){
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// There is one position, kept as it is whatever worldPositionStays says.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays){
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		internal override Component CloneTo(GameObject g){
			Transform t = (Transform)base.CloneTo(g);
			t.children = new List<Transform>();
			t.parent = null;
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	/// <summary>
	/// Script base: Awake, OnEnable, OnDisable, Start and Update are called by name, public or not.
	/// </summary>
	public class MonoBehaviour : Component {

		internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();

		internal bool running;
		internal bool started;
		private bool awoken;
		private List<IEnumerator> coroutines = new List<IEnumerator>();

		public MonoBehaviour(){
			all.Add(this);
		}

		/// <summary>
		/// Runs the routine to its first yield; Engine.Frame resumes it after each frame's Updates, a
		/// yielded WWW once its download is done. Turning the object off ends it; so does an exception,
		/// which is logged.
		/// </summary>
		public void StartCoroutine(IEnumerator routine){
			if(routine.MoveNext()){
				coroutines.Add(routine);
			}
		}

		internal void Refresh(){
			bool on = gameObject.activeInHierarchy;
			if(on && !running){
				if(!awoken){
					awoken = true;
					Call("Awake");
				}
				running = true;
				Call("OnEnable");
			}else if(!on && running){
				running = false;
				coroutines.Clear();
				Call("OnDisable");
			}
		}

		internal void Call(string method){
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal void Resume(){
			foreach(IEnumerator routine in coroutines.ToArray()){
				WWW www = routine.Current as WWW;
				try {
					if((www == null || www.isDone) && !routine.MoveNext()){
						coroutines.Remove(routine);
					}
				} catch(System.Exception e){
					System.Console.Error.WriteLine(e);
					coroutines.Remove(routine);
				}
			}
		}

		internal override Component CloneTo(GameObject g){
			MonoBehaviour b = (MonoBehaviour)base.CloneTo(g);
			b.running = b.started = b.awoken = false;
			b.coroutines = new List<IEnumerator>();
			all.Add(b);
			return b;
		}
	}

	/// <summary>
	/// The player loop. The first frame also loads the scene the host built: behaviours on active
	/// objects get Awake and OnEnable there, not when they are added.
	/// </summary>
	public static class Engine {

		private static readonly Stopwatch clock = Stopwatch.StartNew();

		public static void Frame(){
			Time.deltaTime = (float)clock.Elapsed.TotalSeconds;
			clock.Restart();
			MonoBehaviour[] behaviours = MonoBehaviour.all.ToArray();
			foreach(MonoBehaviour b in behaviours){
				b.Refresh();
			}
			foreach(MonoBehaviour b in behaviours){
				if(b.running && !b.started){
					b.started = true;
					b.Call("Start");
				}
			}
			foreach(MonoBehaviour b in behaviours){
				if(b.running){
					b.Call("Update");
				}
			}
			foreach(MonoBehaviour b in behaviours){
				b.Resume();
			}
		}
	}
}
