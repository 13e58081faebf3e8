/*
 * Acts as a transparent button placed over a real button during a task lesson. A click reports the
 * overlay's id to the action callback once, whether it comes from the overlay or from the listener
 * on the real button. Create adds the RectTransform and Button at runtime, and suicide hides the
 * object and destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	class TaskInteraction2D : MonoBehaviour
	{
		// Internal Variables
		internal int					id;
		internal RectTransform			rect;
		internal GameObject				signalObj;
		internal Button					button;
		/// <summary>
		/// Must be assigned before the first click, because m_interact calls it directly.
		/// </summary>
		internal Action<int> 			action;

		// Private Variables
		bool							done;

		// APIs
		public void Create()
		{
			id						= 0;
			
			this.transform.gameObject.AddComponent<RectTransform>();
			this.transform.gameObject.AddComponent<Button>();

			rect					= this.transform.gameObject.GetComponent<RectTransform>();
			button					= this.transform.gameObject.GetComponent<Button>();
			button.transition		= Selectable.Transition.None;

			button.onClick.AddListener(m_interact);
		}
		public void Create(int id, GameObject obj)
		{
			this.id					= id;
			
			this.transform.gameObject.AddComponent<RectTransform>();
			this.transform.gameObject.AddComponent<Button>();

			// A copy of the given object is made and centred on the overlay, at unit local scale.
			signalObj								= GameObject.Instantiate<GameObject>(obj);
			signalObj.transform.parent				= this.transform;
			signalObj.transform.localScale			= Vector3.one;
			signalObj.transform.localPosition		= Vector3.zero;
			signalObj.gameObject.SetActive(true);

			rect					= this.transform.gameObject.GetComponent<RectTransform>();
			button					= this.transform.gameObject.GetComponent<Button>();
			button.transition		= Selectable.Transition.None;

			button.onClick.AddListener(m_interact);
		}

		public void Visible()
		{
			this.gameObject.SetActive(true);
		}

		// Internal Methods
		internal void m_interact()
		{
			// done limits reporting to once per instance, even though both the overlay and the
			// real button call this method.
			if(!done)
			{
				done				= true;

				action(id);
			}
		}

		internal void suicide()
		{
			this.gameObject.SetActive(false);
			// The object is hidden at once and destroyed after 0.1 seconds.
			GameObject.Destroy(this.gameObject, 0.1f);
		}
	}
}
