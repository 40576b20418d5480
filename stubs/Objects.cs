// Stand-in for the engine (UnityEngine, 4.x scripting API), which can't run here: objects,
// components and the scene, with only the members that the game's scripts and a host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: the scene's objects, the kept coroutines, and a reset to an
	/// empty scene with default time, screen, input and preferences.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> Scene = new List<GameObject>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();

		public static void Reset()
		{
			Scene.Clear();
			Routines.Clear();
			PlayerPrefs.DeleteAll();
			Input.axes.Clear();
			Input.touches = new Touch[0];
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Screen.width = 1280;
			Screen.height = 800;
			Application.loadedLevelName = null;
		}

		// Resumes each kept routine whose wait has passed, and drops the ones that have ended.
		public static void ResumeCoroutines()
		{
			foreach (Coroutine routine in Routines.ToArray())
				if (Time.time >= routine.resumeAt && !routine.Step())
					Routines.Remove(routine);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		// The copy is named as the engine names a clone and is placed in the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component part in source.components)
			{
				if (part is Transform) continue;
				Component partCopy = (Component)part.MemberwiseClone();
				partCopy.gameObject = copy;
				copy.components.Add(partCopy);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (type.IsInstanceOfType(component)) return component;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in Engine.Scene)
				if (gameObject.name == name) return gameObject;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield; the engine keeps it and resumes it later.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			if (coroutine.Step()) Engine.Routines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		readonly IEnumerator routine;
		internal float resumeAt;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal bool Step()
		{
			if (!routine.MoveNext()) return false;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			return true;
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
	}

	public class Camera : Behaviour
	{
		// The scene's first camera.
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in Engine.Scene)
				{
					Camera camera = gameObject.GetComponent<Camera>();
					if (camera != null) return camera;
				}
				return null;
			}
		}
	}
}
