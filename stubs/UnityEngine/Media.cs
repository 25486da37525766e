// A plain stand-in for the Unity engine, not the engine: input, the camera's pick, animation, sound,
// texts and lights, with nothing drawn. Animation clips are blank and a second long, the view looks
// straight down on the ground, and the speaker prints a line for each clip that starts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Space
	}

	public static class Input
	{
		// The host sets these for one frame.
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static int mouseButtonDown = -1;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == mouseButtonDown;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject obj = GameObject.scene.Find(o => o.active && o.CompareTag("MainCamera"));
				return obj ? obj.GetComponent<Camera>() : null;
			}
		}

		// The screen point (x, y) lies straight above the ground point (x, 0, y).
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, 100, position.y), -Vector3.up);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		// The ground plane y = 0 is the only collider.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			hitInfo.point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
			return ray.direction.y < 0;
		}
	}

	public enum WrapMode
	{
		Default,
		Once,
		Loop
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public class AnimationState
	{
		internal string name;
		public float time;
		public float speed = 1;
		public WrapMode wrapMode;
		public AnimationClip clip = new AnimationClip();

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name]
		{
			get
			{
				if(!states.ContainsKey(name))
					states[name] = new AnimationState { name = name };
				return states[name];
			}
		}

		public void Play(string animation)
		{
			playing = this[animation];
			playing.time = 0;
		}

		// A state that is already playing keeps its time.
		public void CrossFade(string animation)
		{
			if(!IsPlaying(animation))
				Play(animation);
		}

		public bool IsPlaying(string name)
		{
			return playing != null && playing.name == name;
		}

		// Moves the playing state on, sends each event that it passes, and stops a Once state at
		// the clip's end; the others loop.
		internal void Advance(float deltaTime)
		{
			AnimationState state = playing;
			if(state == null)
				return;
			float from = state.time;
			state.time += deltaTime * state.speed;
			foreach(AnimationEvent evt in state.clip.events.ToArray())
			{
				if(evt.time > from && evt.time <= state.time)
					SendMessage(evt.functionName, evt);
			}
			if(state.time >= state.clip.length)
			{
				if(state.wrapMode != WrapMode.Once)
					state.time -= state.clip.length;
				else if(playing == state)
					playing = null;
			}
		}

		internal override Component Clone()
		{
			Animation copy = (Animation)base.Clone();
			copy.states = new Dictionary<string, AnimationState>();
			foreach(KeyValuePair<string, AnimationState> pair in states)
				copy.states[pair.Key] = pair.Value.Copy();
			copy.playing = null;
			return copy;
		}
	}

	// Placeholder art: a name and a length in seconds.
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float pitch = 1;
		public float rolloffFactor = 1;
		public bool isPlaying;
		float time;

		public void Play()
		{
			isPlaying = true;
			time = 0;
			Speaker(clip);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			Speaker(clip);
		}

		static void Speaker(AudioClip clip)
		{
			if(clip)
				Console.WriteLine("sound: " + clip.name);
		}

		internal void Advance(float deltaTime)
		{
			time += deltaTime;
			if(!loop && clip && time >= clip.length)
				isPlaying = false;
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Vector2 pixelOffset;
	}

	public class Light : Behaviour
	{
		public Color color;
	}
}
