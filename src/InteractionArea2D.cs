/*
 * Holds editor-assigned references to the rect, button, image and label of the tutorial's click
 * overlay, which lessons reposition and restyle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial
{
	public class InteractionArea2D : MonoBehaviour
	{
		// Editor Variables
		[SerializeField] internal RectTransform rect;
		[SerializeField] internal Button		button;
		[SerializeField] internal Image			image;
		[SerializeField] internal Text			text;
	}
}
