/*
 * Runs lessons in order over shared UI: pointer, popup, blocking background and click overlay.
 * Initialize must come first because it creates the lesson list. AddLesson numbers each lesson and
 * hands it this tutorial, and StartTutorial shows one. Each frame the current lesson is updated,
 * and once it has passed the shared UI is hidden and the next lesson starts. After the last lesson
 * it finishes through OnComplate. Lessons can also advance it directly with PassCurrentLesson.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	public class Tutorial : MonoBehaviour
	{
		// Editor fields
		public RectTransform					Pointer;
		public RectTransform					PopupWindow;
		public Text								MessageText;
		public Image							BackgroundImg;
		public InteractionArea2D				ClickSpace;
		public Button							SubmitBtn;
		//
		public Action							OnComplate;
		/// <summary>
		/// Raised by OnClick; nothing happens when no handler is set.
		/// </summary>
		public Action							OnButtonClick;


		// Fields
		List<Lesson>							lessons;
		Lesson									currentlesson;

		/// <summary>
		/// Index into lessons of the lesson being shown; it can pass the last index once the
		/// lessons run out.
		/// </summary>
		int										currentLessonIndex			= 0;
		int										passedCount					= 0;

		bool									isComplated					= false;
		bool									isActive					= false;


		void Update()
		{
			if(isActive)
			{
				if(!isComplated)
				{
					lessonUpdate();
					// Runs after lessonUpdate, so a lesson that passes in its own Update advances
					// in the same frame.
					checkTutorial();
				}
			}
		}


		// APIs
		public void Initialize(Action complationCallback)
		{
			OnComplate					= complationCallback;

			lessons						= new List<Lesson>();
			
			deactiveMaterials();

			currentLessonIndex			= 0;
			isActive					= false;
			isComplated					= false;
		}
		public void AddLesson(Lesson lesson)
		{
			// The id equals the lesson's position in the list.
			lesson.m_id					= lessons.Count;
			lesson.m_load(this);

			lessons.Add(lesson);
		}
		public void StartTutorial(int startAt = 0)
		{
			this.gameObject.SetActive(true);

			currentLessonIndex			= startAt;
			// startAt must be a valid index, or the List indexer throws
			// ArgumentOutOfRangeException.
			currentlesson				= lessons[currentLessonIndex];

			fillTutorProps();

			currentlesson.SetActive();
			
			isActive					= true;
			isComplated					= false;
		}


		public void PassCurrentLesson()
		{
			// After the last lesson tryMoveNextLesson returns false and the passed lesson stays
			// current, so checkTutorial completes the tutorial on the next Update.
			currentlesson.Pass();
			deactiveMaterials();
			tryMoveNextLesson();
		}

		public void PassLesson(int index)
		{
			currentLessonIndex			= index;
			lessons[index].Pass();
			deactiveMaterials();
			// Made current, so that checkTutorial completes the tutorial after the last lesson.
			currentlesson				= lessons[index];
			tryMoveNextLesson();
		}
		public void SkipAllLesson()
		{
			complateTutorial();
		}

		public void ForceComplateTutorial()
		{
			// Disabling the object stops Update, so isActive and isComplated are left unchanged.
			foreach(Lesson l in lessons)
			{
				l.Pass();
			}

			this.gameObject.SetActive(false);

			if(OnComplate != null)
			OnComplate();

		}

		public void OnClick()
		{
			if(OnButtonClick != null)
				OnButtonClick();
		}


		// Private Methods
		void complateTutorial()
		{
			
			isComplated					= true;
			isActive					= false;

			this.gameObject.SetActive(false);

			if(OnComplate != null)
			OnComplate();
		}

		void deactiveMaterials()
		{
			BackgroundImg.gameObject.SetActive(false);
			Pointer.gameObject.SetActive(false);
			ClickSpace.gameObject.SetActive(false);

			if(currentlesson != null)
			{
				// A lesson that showed its popup through a callback hides it through
				// PopupDeactivateFunction when one is set.
				if(currentlesson.m_props.ShowPopup)
				{
					if(currentlesson.m_props.PopupDeactivateFunction != null)
						currentlesson.m_props.PopupDeactivateFunction();
					else
						PopupWindow.gameObject.SetActive(false);
				}
				else
					PopupWindow.gameObject.SetActive(false);
			}
			else
			{
				PopupWindow.gameObject.SetActive(false);
			}
		}

		bool tryMoveNextLesson()
		{
			// For example, with 3 lessons and index 2, the index becomes 3 and false is returned.
			currentLessonIndex++;

			if(currentLessonIndex < lessons.Count)
			{
				currentlesson			= lessons[currentLessonIndex];

				fillTutorProps();

				currentlesson.SetActive();
				
				return true;
			}

			return false;
		}

		void fillTutorProps()
		{
			// The popup is placed with the lesson's offsets and given its message before it is
			// shown.
			if(currentlesson.m_props.ShowPopup)
			{
				PopupWindow.offsetMin	= currentlesson.m_props.PopupOffsetMin;
				PopupWindow.offsetMax	= currentlesson.m_props.PopupOffsetMax;
				MessageText.text		= currentlesson.m_message;

				if(currentlesson.m_props.PopupActivateFunction != null)
					currentlesson.m_props.PopupActivateFunction();
				else
					PopupWindow.gameObject.SetActive(true);
			}
			else
			{
				if(currentlesson.m_props.PopupDeactivateFunction != null)
					currentlesson.m_props.PopupDeactivateFunction();
				else
					PopupWindow.gameObject.SetActive(false);
			}

			if(currentlesson.m_props.BlockOtherInteraction)
			{
				BackgroundImg.gameObject.SetActive(true);
			}
			else
			{
				BackgroundImg.gameObject.SetActive(false);
			}

			if(currentlesson.m_props.ShowPointer)
			{
				Pointer.gameObject.SetActive(true);
			}
			else
			{
				Pointer.gameObject.SetActive(false);
			}
		}

		void checkTutorial()
		{
			if(currentlesson.m_isPassed)
			{
				deactiveMaterials();

				if(!tryMoveNextLesson())
				{
					complateTutorial();
				}
			}
		}

		void lessonUpdate()
		{
			currentlesson.Update();
		}
	}
}
