using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial.Example
{
	/// <summary>
	/// Plays the engine's part: builds the objects that a scene would hold and runs its frames.
	/// </summary>
	public static class Scene
	{
		static GameObject						canvas;

		/// <summary>
		/// A canvas holding the Tutorial and its parts, wired as the scene's inspector would.
		/// </summary>
		public static Tutorial Build()
		{
			Screen.width						= 1920;
			Screen.height						= 1080;

			canvas								= new GameObject("Canvas");
			GameObject root						= child(canvas, "Tutorial");
			Tutorial tutorial					= root.AddComponent<Tutorial>();

			tutorial.BackgroundImg				= child(root, "BackgroundImg").AddComponent<Image>();
			tutorial.PopupWindow				= child(root, "PopupWindow").AddComponent<RectTransform>();
			tutorial.MessageText				= child(tutorial.PopupWindow.gameObject, "MessageText").AddComponent<Text>();
			tutorial.SubmitBtn					= child(tutorial.PopupWindow.gameObject, "SubmitBtn").AddComponent<Button>();
			tutorial.Pointer					= child(root, "Pointer").AddComponent<RectTransform>();

			GameObject space					= child(root, "ClickSpace");
			tutorial.ClickSpace					= space.AddComponent<InteractionArea2D>();
			tutorial.ClickSpace.rect			= space.AddComponent<RectTransform>();
			tutorial.ClickSpace.button			= space.AddComponent<Button>();
			tutorial.ClickSpace.image			= space.AddComponent<Image>();
			tutorial.ClickSpace.text			= child(space, "Text").AddComponent<Text>();

			tutorial.SubmitBtn.onClick.AddListener(tutorial.OnClick);
			return tutorial;
		}

		/// <summary>
		/// A game button on the canvas, below the ones before it. Its click prints "NAME clicked".
		/// </summary>
		public static Button AddButton(string name, string label)
		{
			RectTransform rect					= child(canvas, name).AddComponent<RectTransform>();
			Button button						= rect.gameObject.AddComponent<Button>();

			rect.anchoredPosition				= new Vector2(0, -120 * (canvas.transform.childCount - 1));
			rect.sizeDelta						= new Vector2(160, 60);
			rect.gameObject.AddComponent<Image>();
			child(rect.gameObject, "Text").AddComponent<Text>().text	= label;

			button.onClick.AddListener(() => Console.WriteLine(name + " clicked"));
			return button;
		}

		/// <summary>
		/// One engine frame: Update runs while the Tutorial's object is active, then the frame's
		/// input is cleared.
		/// </summary>
		public static void Frame(Tutorial tutorial)
		{
			if(tutorial.gameObject.activeSelf)
				typeof(Tutorial).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tutorial, null);

			Input.touches						= new Touch[0];
			Input.keyDown						= KeyCode.None;
		}

		/// <summary>
		/// The task overlays under the Tutorial, shown or not, in the order of their buttons.
		/// </summary>
		public static List<Button> TaskButtons(Tutorial tutorial)
		{
			List<Button> found					= new List<Button>();

			for(int i = 0; i < tutorial.transform.childCount; i++)
			{
				Transform t						= tutorial.transform.GetChild(i);

				if(t.GetComponent<TaskInteraction2D>() != null)
					found.Add(t.GetComponent<Button>());
			}
			return found;
		}

		static GameObject child(GameObject parent, string name)
		{
			GameObject go						= new GameObject(name);

			go.transform.parent					= parent.transform;
			return go;
		}
	}
}
