// A plain stand-in for the Unity engine, written from what src/ calls and nothing more. It draws
// nothing: objects, transforms and components only hold their values, and the host sets Input and
// Screen for each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string						name;

		/// <summary>
		/// Takes the object out of its parent and deactivates it. The delay is not waited for.
		/// </summary>
		public static void Destroy(GameObject obj, float t)
		{
			obj.transform.parent			= null;
			obj.SetActive(false);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return new GameObject(original.name + "(Clone)") as T;
		}
	}

	public class GameObject : Object
	{
		List<Component>						components		= new List<Component>();
		bool								active			= true;

		public Transform					transform{ get; }
		public GameObject					gameObject{ get{ return this; } }
		public bool							activeSelf{ get{ return active; } }

		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>
		/// Every object here is a UI object, so its transform is a RectTransform from the start.
		/// </summary>
		public GameObject(string name)
		{
			this.name						= name;
			transform						= new RectTransform{ gameObject = this };
			components.Add(transform);
		}

		public void SetActive(bool value)
		{
			active							= value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			if(transform is T existing)
				return existing;

			T component						= new T{ gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
			{
				if(c is T found)
					return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject					gameObject{ get; internal set; }
		public Transform					transform{ get{ return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		List<Transform>						children		= new List<Transform>();
		Transform							parentTransform;

		public Vector3						localScale		= Vector3.one;
		public Vector3						localPosition;
		public Vector3						localEulerAngles;

		public int childCount{ get{ return children.Count; } }

		public Transform parent
		{
			get{ return parentTransform; }
			set{
				if(parentTransform != null)
					parentTransform.children.Remove(this);

				parentTransform				= value;

				if(value != null)
					value.children.Add(this);
			}
		}

		// Out of range throws, as in Unity.
		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class RectTransform : Transform
	{
		public Vector2						anchoredPosition;
		public Vector2						pivot;
		public Vector2						anchorMin;
		public Vector2						anchorMax;
		public Vector2						sizeDelta;
		public Vector2						offsetMin;
		public Vector2						offsetMax;
	}

	public struct Vector2
	{
		public float						x;
		public float						y;

		public Vector2(float x, float y)
		{
			this.x							= x;
			this.y							= y;
		}

		public static Vector2 zero{ get{ return new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}
	}

	public struct Vector3
	{
		public float						x;
		public float						y;
		public float						z;

		public Vector3(float x, float y, float z)
		{
			this.x							= x;
			this.y							= y;
			this.z							= z;
		}

		public static Vector3 zero{ get{ return new Vector3(0, 0, 0); } }
		public static Vector3 one{ get{ return new Vector3(1, 1, 1); } }
	}

	public struct Color
	{
		public float						r;
		public float						g;
		public float						b;
		public float						a;

		public Color(float r, float g, float b, float a)
		{
			this.r							= r;
			this.g							= g;
			this.b							= b;
			this.a							= a;
		}
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public enum TextAnchor		{ UpperLeft }
	public enum TouchPhase		{ Began, Ended }
	public enum KeyCode			{ None, Space, KeypadEnter }

	public struct Touch
	{
		public TouchPhase					phase;
	}

	/// <summary>
	/// The host sets touches and keyDown for the current frame.
	/// </summary>
	public static class Input
	{
		public static Touch[]				touches			= new Touch[0];
		public static KeyCode				keyDown			= KeyCode.None;

		public static int touchCount{ get{ return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keyDown == key;
		}
	}

	public static class Screen
	{
		public static int					width;
		public static int					height;
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public enum Transition				{ None, ColorTint }

		public Transition					transition		= Transition.ColorTint;
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent			onClick			= new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action>					listeners		= new List<Action>();

			public void AddListener(Action call)
			{
				listeners.Add(call);
			}

			public void RemoveListener(Action call)
			{
				listeners.Remove(call);
			}

			public void RemoveAllListeners()
			{
				listeners.Clear();
			}

			/// <summary>
			/// Calls the listeners in the order they were added. A listener may change the list;
			/// this call goes on over the list as it was.
			/// </summary>
			public void Invoke()
			{
				foreach(Action call in listeners.ToArray())
					call();
			}
		}
	}

	public class Image : MonoBehaviour
	{
		public Sprite						sprite;
		public Color						color			= new Color(1, 1, 1, 1);
	}

	public class Text : MonoBehaviour
	{
		public string						text;
		public TextAnchor					alignment;
		public int							fontSize;
		public Font							font;
	}
}
