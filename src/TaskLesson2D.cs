/*
 * Requires the user to click each of several buttons. On activation it places a TaskInteraction2D
 * overlay, carrying a copy of the signal object, over every button and counts the first click on
 * each one. When the count reaches the number of overlays, it removes the counting listeners,
 * destroys the overlays and passes the current lesson. The pointer is placed only at the first
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	public class TaskLesson2D : Lesson
	{
		// Private Variables
		List<TaskInteraction2D>				interactions;
		/// <summary>
		/// Index in this list equals the id of the matching overlay.
		/// </summary>
		List<Button>						buttons;
		GameObject							signalObj;

		int									interactedCount;
		int									complationCount;

		public void CreateLesson(string message, List<Button> interactButtons, GameObject signalGo, LessonProperties props)
		{
			m_message						= message;
			m_props							= props;
			buttons							= interactButtons;
			signalObj						= signalGo;
		}

		public void CreateLesson(string message, List<Button> interactButtons, GameObject signalGo)
		{
			m_message						= message;
			// Identity shows no popup and no pointer but keeps the background blocking input.
			m_props							= LessonProperties.Identity;
			buttons							= interactButtons;
			signalObj						= signalGo;
		}

		public override void SetActive()
		{
			// Reset so a replayed lesson counts from zero.
			interactedCount					= 0;

			create();
			base.SetActive ();
		}
		
		void create()
		{
			// With an empty list nothing is built.
			if(buttons.Count > 0)
			{
				interactions						= new List<TaskInteraction2D>();

				// i is each overlay's id and its index in both buttons and interactions.
				int i								= 0;

				RectTransform buttonRect			= buttons[0].GetComponent<RectTransform>();
				
				if(m_props.ShowPointer)
				{
					master.Pointer.transform.parent		= buttons[0].transform.parent;
					master.Pointer.anchoredPosition		= buttonRect.anchoredPosition + m_props.PointerOffset;
					master.Pointer.pivot				= buttonRect.pivot;
					master.Pointer.anchorMin			= buttonRect.anchorMin;
					master.Pointer.anchorMax			= buttonRect.anchorMax;
					master.Pointer.sizeDelta			= buttonRect.sizeDelta;
					master.Pointer.localEulerAngles		= new Vector3(0, 0, m_props.PointerRotation);
					master.Pointer.transform.parent		= master.transform;
				}

				foreach(Button b in buttons)
				{
					RectTransform rect					= b.GetComponent<RectTransform>();

					GameObject interactObj				= new GameObject();

					interactObj.name					= "TaskInteract";
					interactObj.AddComponent<TaskInteraction2D>();
					// Placed under the button's parent so the local scale, position and anchors
					// copy directly; the later move under the tutorial keeps the world placement.
					interactObj.transform.parent		= b.transform.parent;
					interactObj.transform.localScale	= b.transform.localScale;
					interactObj.transform.localPosition	= b.transform.localPosition;

					TaskInteraction2D interaction		= interactObj.GetComponent<TaskInteraction2D>();

					interaction.Create(i, signalObj);
					interaction.action					= interact;
					// The overlay clicks the real button, whose listener below counts the click.
					interaction.button.onClick.RemoveAllListeners();
					interaction.button.onClick.AddListener(b.onClick.Invoke);
					interaction.rect.pivot				= rect.pivot;
					interaction.rect.anchorMin			= rect.anchorMin;
					interaction.rect.anchorMax			= rect.anchorMax;
					interaction.rect.sizeDelta			= rect.sizeDelta;
					interaction.rect.anchoredPosition	= rect.anchoredPosition;

					// A click made directly on the real button also counts, and done prevents a
					// second count for the same button.
					b.onClick.AddListener(interaction.m_interact);
					interactions.Add(interaction);
					
					i++;

					interactObj.transform.parent		= master.transform;
				}

				complationCount					= i;
			}
		}

		/// <summary>
		/// Hides the overlay. For example, with three buttons the third distinct click brings
		/// interactedCount to 3 and meets complationCount.
		/// </summary>
		void interact(int id)
		{
			interactions[id].gameObject.SetActive(false);
			interactedCount ++;
			checkLesson();
		}

		void checkLesson()
		{
			if(interactedCount >= complationCount)
			{
				foreach(TaskInteraction2D t in interactions)
				{
					// Indexing by t.id works because ids were assigned in button order.
					buttons[t.id].onClick.RemoveListener(t.m_interact);
					t.suicide();
				}

				// Clearing the overlays keeps a later activation from reusing destroyed ones. The
				// buttons stay, so Reset and SetActive replay the lesson.
				interactions				= new List<TaskInteraction2D>();

				master.PassCurrentLesson();
			}
		}
	}
}
