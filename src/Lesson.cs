/*
 * Base state for lessons. The tutorial registers a lesson through m_load, activates it, then polls
 * Update and m_isPassed each frame. Pass also clears m_isActive, while Reset only clears
 * m_isPassed.
 */
using UnityEngine;

namespace QuadaNia.Tutorial
{
	public class Lesson
	{
		protected Tutorial			master;

		internal int				m_id;
		internal bool 				m_isPassed						= false;
		internal bool 				m_isActive						= false;
		internal LessonProperties	m_props;
		internal string				m_message;

		public bool Passed{ get{ return m_isPassed; } }

		public virtual void SetActive()
		{
			m_isActive					= true;
		}

		public virtual void Pass()
		{
			m_isPassed					= true;
			m_isActive					= false;
		}

		public virtual void Reset()
		{
			m_isPassed					= false;
		}

		public virtual void Update()
		{

		}

		internal virtual void m_load(Tutorial tutorial)
		{
			master						= tutorial;
		}
	}
}
