/*
 * A value type of display settings that the tutorial reads for the current lesson: whether the
 * background blocks input, whether the pointer and popup show, offsets for pointer, overlay and
 * popup, and optional callbacks that replace showing or hiding the popup window. Each preset
 * builds a fresh copy.
 */
using System;
using UnityEngine;

namespace QuadaNia.Tutorial
{
	public struct LessonProperties
	{
		public bool				BlockOtherInteraction;
		public bool				ShowPointer;
		public bool				ShowPopup;
		public bool				StopTime;

		public Vector2			PointerOffset;
		public Vector2			SpaceOffset;
		public float			PointerRotation;

		/// <summary>
		/// Applied as the popup RectTransform's offsetMax and offsetMin, and only when ShowPopup is
		/// set.
		/// </summary>
		public Vector2			PopupOffsetMax;
		public Vector2			PopupOffsetMin;

		/// <summary>
		/// When set, these run in place of activating or deactivating the popup window, so the
		/// callback has to show or hide it itself.
		/// </summary>
		public Action			PopupActivateFunction;
		public Action			PopupDeactivateFunction;


		/// <summary>
		/// Screen size is read on every access. For example, at 1920x1080 both popup offsets are
		/// (960, 540). PopupDeactivateFunction keeps its default of null.
		/// </summary>
		public static LessonProperties Default
		{
			get{
				return new LessonProperties	{
					BlockOtherInteraction	= true,
					ShowPopup				= true,
					ShowPointer				= false,
					StopTime				= false,
					
					PointerOffset			= Vector2.zero,
					SpaceOffset				= Vector2.zero,
					PointerRotation			= 0,

					PopupOffsetMax			= new Vector2(Screen.width / 2f,  Screen.height / 2f),
					PopupOffsetMin			= new Vector2(Screen.width / 2f,  Screen.height / 2f),

					PopupActivateFunction	= null,
				};
			}
		}

		public static LessonProperties Identity
		{
			get
			{
				return new LessonProperties	{
					BlockOtherInteraction	= true,
					ShowPopup				= false,
					ShowPointer				= false,
					StopTime				= false,
					
					PointerOffset			= Vector2.zero,
					SpaceOffset				= Vector2.zero,
					PointerRotation			= 0,

					PopupOffsetMax			= Vector2.zero,
					PopupOffsetMin			= Vector2.zero,

					PopupActivateFunction	= null,
				};
			}
		}

		public static LessonProperties PointerOnly
		{
			get
			{
				return new LessonProperties	{
					BlockOtherInteraction	= true,
					ShowPopup				= false,
					ShowPointer				= true,
					StopTime				= false,
					
					PointerOffset			= Vector2.zero,
					SpaceOffset				= Vector2.zero,
					PointerRotation			= 0,

					PopupOffsetMax			= Vector2.zero,
					PopupOffsetMin			= Vector2.zero,

					PopupActivateFunction	= null,
				};
			}
		}

		/// <summary>
		/// Of the four presets, only this one leaves the blocking background off.
		/// </summary>
		public static LessonProperties None
		{
			get
			{
				return new LessonProperties	{
					BlockOtherInteraction	= false,
					ShowPopup				= false,
					ShowPointer				= false,
					StopTime				= false,
					
					PointerOffset			= Vector2.zero,
					SpaceOffset				= Vector2.zero,
					PointerRotation			= 0,

					PopupOffsetMax			= Vector2.zero,
					PopupOffsetMin			= Vector2.zero,

					PopupActivateFunction	= null,
				};
			}
		}

	}
}
