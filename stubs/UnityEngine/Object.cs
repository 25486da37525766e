// A plain stand-in for the Unity engine, not the engine: the scene, its objects and components,
// messages and the frame loop that the host drives. It holds only what the scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return a ? ReferenceEquals(a, b) : !b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach(Component component in source.components)
			{
				if(!(component is Transform))
				{
					Component clone = component.Clone();
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
			}
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		// An inactive object gets no calls and is not found; a prefab is one.
		public bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(component => component is T);
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public static GameObject Find(string name)
		{
			return scene.Find(obj => obj.active && obj.name == name);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if(!active)
				return;
			foreach(Component component in components.ToArray())
			{
				if(component is MonoBehaviour behaviour)
					behaviour.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Light light { get { return gameObject.GetComponent<Light>(); } }

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Finds the method by name, of any access, and passes the value where it takes one.
		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null)
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
		}
	}

	// Position and scale are kept in world space; rotation is carried, not applied.
	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if(parentTransform is not null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value is not null)
					value.children.Add(this);
			}
		}

		// Goes over a copy, so the children may change meanwhile.
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			double half = Math.Atan2(direction.x, direction.z) / 2;
			rotation = new Quaternion(0, (float)Math.Sin(half), 0, (float)Math.Cos(half));
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 offset = point - position;
			return new Vector3(offset.x / localScale.x, offset.y / localScale.y, offset.z / localScale.z);
		}
	}

	// The host's side: a new empty scene, and one frame of a given length.
	public static class Engine
	{
		internal static List<GameObject> doomed = new List<GameObject>();

		public static void NewScene()
		{
			GameObject.scene.Clear();
			doomed.Clear();
			Time.time = 0;
			Time.timeScale = 1;
		}

		public static void Step(float seconds)
		{
			Time.frame = seconds;
			Time.time += Time.deltaTime;
			foreach(MonoBehaviour behaviour in Live<MonoBehaviour>())
			{
				if(!behaviour.started && behaviour.gameObject.active)
				{
					behaviour.started = true;
					behaviour.Call("Start", null);
				}
			}
			foreach(string message in new string[] { "FixedUpdate", "Update" })
			{
				foreach(MonoBehaviour behaviour in Live<MonoBehaviour>())
				{
					if(behaviour.started && behaviour.gameObject.active)
						behaviour.Call(message, null);
				}
			}
			foreach(Animation animation in Live<Animation>())
				animation.Advance(Time.deltaTime);
			foreach(AudioSource source in Live<AudioSource>())
				source.Advance(Time.deltaTime);
			foreach(GameObject obj in doomed)
			{
				obj.destroyed = true;
				obj.components.ForEach(component => component.destroyed = true);
				obj.transform.parent = null;
				GameObject.scene.Remove(obj);
			}
			doomed.Clear();
			Input.keyDown = KeyCode.None;
			Input.mouseButtonDown = -1;
		}

		// The enabled components of that kind on the active objects, as the frame's phase begins.
		static List<T> Live<T>() where T : Behaviour
		{
			List<T> live = new List<T>();
			foreach(GameObject obj in GameObject.scene.ToArray())
			{
				foreach(Component component in obj.components)
				{
					if(obj.active && component is T behaviour && behaviour.enabled)
						live.Add(behaviour);
				}
			}
			return live;
		}
	}
}
