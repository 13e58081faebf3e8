/*
 * Guides the user to one UI button. On activation it moves the tutorial's shared pointer and click
 * overlay onto the button's rect. A click on the overlay runs the button's own click handlers and
 * then passes the current lesson through the tutorial. The overlay copies the button's image and
 * label, shows a given sprite, or stays transparent. The CreateLesson overloads only store
 * settings and layout happens in SetActive, so the tutorial must have loaded the lesson, setting
 * master, before activating it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	public class InteractLesson2D : Lesson
	{
		// Fields
		Button								button;
		Sprite								sprite;
		/// <summary>
		/// When true, the overlay copies the button's Image sprite and its first child's Text label
		/// in place of sprite.
		/// </summary>
		bool								inherit;


		public void CreateLesson(string message, Button interactButton, Sprite focusSprite,  LessonProperties props)
		{
			m_message						= message;
			m_props							= props;
			button							= interactButton;
			sprite							= focusSprite;
		}

		/// <summary>
		/// Without props the pointer and popup are shown, other input is blocked, and the pointer
		/// sits 80 units above the button and is rotated by -90 degrees. The popup offsets are half
		/// the screen size at the time of the call.
		/// </summary>
		public void CreateLesson(string message, Button interactButton, Sprite focusSprite = null)
		{
			m_message						= message;
			m_props							= new LessonProperties	{
				BlockOtherInteraction		= true,
				ShowPointer					= true,
				ShowPopup					= true,
				StopTime					= false,
				PointerOffset				= new Vector2(0, 80),
				PopupOffsetMin				= new Vector2(Screen.width / 2f,  Screen.height / 2f),
				PopupOffsetMax				= new Vector2(Screen.width / 2f,  Screen.height / 2f),
				PointerRotation				= -90
			};

			button							= interactButton;
			sprite							= focusSprite;
		}

		public void CreateLesson(string message, Button interactButton, bool inheritComponents, LessonProperties props)
		{
			m_message						= message;
			m_props							= props;
			button							= interactButton;
			inherit							= inheritComponents;
			sprite							= null;
		}

		public void CreateLesson(string message, Button interactButton, bool inheritComponents)
		{
			m_message						= message;
			m_props							= new LessonProperties	{
				BlockOtherInteraction		= true,
				ShowPointer					= true,
				ShowPopup					= true,
				StopTime					= false,
				PointerOffset				= new Vector2(0,80),
				PopupOffsetMin				= new Vector2(Screen.width / 2f,  Screen.height / 2f),
				PopupOffsetMax				= new Vector2(Screen.width / 2f,  Screen.height / 2f),
				PointerRotation				= -90
			};

			button							= interactButton;
			inherit							= inheritComponents;
		}

		public override void SetActive ()
		{
			// Layout runs before the base call marks the lesson active.
			create();
			base.SetActive ();
		}

		void create()
		{
			if(button != null)
			{
				RectTransform buttonRect			= button.GetComponent<RectTransform>();
				
				// Pointer and overlay are parented under the button's parent while its anchors and
				// position are copied, so they share its coordinate space. They are then moved
				// back under the tutorial, and the transform.parent setter keeps their world
				// placement.
				master.ClickSpace.transform.parent	= button.transform.parent;

				if(m_props.ShowPointer)
				{
					master.Pointer.transform.parent		= button.transform.parent;
					// For example, a button at anchoredPosition (100, -40) with PointerOffset (0,
					// 80) puts the pointer at (100, 40).
					master.Pointer.anchoredPosition		= buttonRect.anchoredPosition + m_props.PointerOffset;
					master.Pointer.pivot				= buttonRect.pivot;
					master.Pointer.anchorMin			= buttonRect.anchorMin;
					master.Pointer.anchorMax			= buttonRect.anchorMax;
					master.Pointer.localEulerAngles		= new Vector3(0, 0, m_props.PointerRotation);
					master.Pointer.transform.parent		= master.transform;
				}

				// ClickSpace belongs to the tutorial, so listeners added by an earlier lesson are
				// cleared first. The button's own handlers then run before the lesson is passed.
				master.ClickSpace.button.onClick.RemoveAllListeners();
				master.ClickSpace.button.onClick.AddListener(button.onClick.Invoke);
				master.ClickSpace.button.onClick.AddListener(master.PassCurrentLesson);

				master.ClickSpace.rect.pivot			= buttonRect.pivot;
				master.ClickSpace.rect.anchorMin		= buttonRect.anchorMin;
				master.ClickSpace.rect.anchorMax		= buttonRect.anchorMax;
				master.ClickSpace.rect.sizeDelta		= buttonRect.sizeDelta;
				// The overlay is shifted by SpaceOffset and the pointer by PointerOffset, so the
				// two can be adjusted separately.
				master.ClickSpace.rect.anchoredPosition	= buttonRect.anchoredPosition + m_props.SpaceOffset;
				
				if(inherit)
				{
					// Only the first child is searched for a Text label.
					Transform buttonChild				= button.transform.childCount > 0 ? button.transform.GetChild(0) : null;
					Image buttonImg						= button.GetComponent<Image>();

					if(buttonImg != null)
					{
						master.ClickSpace.image.sprite	= buttonImg.sprite;
						// Opaque white shows the sprite in its own colours.
						master.ClickSpace.image.color	= new Color(1, 1, 1, 1);
					}

					if(buttonChild != null)
					{
						Text buttonText						= buttonChild.GetComponent<Text>();

						if(buttonText != null)
						{
							RectTransform buttonTextRect		= buttonText.GetComponent<RectTransform>();
							RectTransform spaceTextRect			= master.ClickSpace.text.GetComponent<RectTransform>();

							master.ClickSpace.text.text			= buttonText.text;
							master.ClickSpace.text.alignment	= buttonText.alignment;
							master.ClickSpace.text.fontSize		= buttonText.fontSize;
							master.ClickSpace.text.font			= buttonText.font;

							spaceTextRect.pivot					= buttonTextRect.pivot;
							spaceTextRect.anchorMin				= buttonTextRect.anchorMin;
							spaceTextRect.anchorMax				= buttonTextRect.anchorMax;
							spaceTextRect.sizeDelta				= buttonTextRect.sizeDelta;
							spaceTextRect.anchoredPosition		= buttonTextRect.anchoredPosition;
						}
						else
						{
							// Without a Text label the overlay becomes fully transparent, even if
							// a sprite was copied above.
							master.ClickSpace.image.color		= new Color(1, 1, 1, 0);
						}
					}
					else
					{
						master.ClickSpace.image.color			= new Color(1, 1, 1, 0);
					}
				}
				else if(sprite != null)
				{
					master.ClickSpace.image.sprite				= sprite;
					master.ClickSpace.image.color				= new Color(1, 1, 1, 1);
				}
				else
				{
					master.ClickSpace.image.color				= new Color(1, 1, 1, 0);
				}

				master.ClickSpace.transform.gameObject.SetActive(true);
			}
			else
			{
				// Without a button nothing is laid out or activated, and only this error is
				// logged.
				Debug.LogError("Interact Lesson 2D interaction button not assigned");
			}

			master.ClickSpace.transform.parent					= master.transform;
		}
	}
}
