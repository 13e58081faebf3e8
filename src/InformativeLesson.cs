/*
 * Shows the lesson message and passes when the first touch ends or keypad Enter is pressed,
 * checked each frame only while the lesson is active and not yet passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	public class InformativeLesson : Lesson
	{
		public void CreateLesson(string message, LessonProperties props)
		{
			m_message				= message;
			m_props					= props;
		}

		public void CreateLesson(string message)
		{
			m_message				= message;
			// Without props the Default preset applies: popup shown, background blocking input, no
			// pointer.
			m_props					= LessonProperties.Default;
		}

		public override void Update ()
		{
			if(m_isActive && !m_isPassed)
			{
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						m_isActive	= false;
						m_isPassed	= true;
					}
				}

				if(Input.GetKeyDown(KeyCode.KeypadEnter))
				{
					m_isActive		= false;
					m_isPassed		= true;
				}
			}
		}
	}
}
