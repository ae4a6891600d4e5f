/*
 * Extension helpers that turn an empty GameObject into a UI control on a given canvas. Each copies
 * the canvas layer, parents the object to the canvas, and adds the control with an Image as its
 * target graphic. Each also adds a child Text label, centred and black. The label comes back empty
 * and unsized, so the caller sets its text and RectTransform size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyExtensions {
	public static class ButtonExtensions {

		public static Text CreateButton(this GameObject button, Canvas canvas, Font font)
		{
			button.layer = canvas.gameObject.layer;
			button.transform.SetParent(canvas.transform);

			var buttonComponent = button.AddComponent<Button>();
			var image = button.AddComponent<Image>();

			buttonComponent.targetGraphic = image;

			var label = new GameObject("Text");

			Text text = label.AddComponent<Text>();
			label.transform.SetParent(button.transform);

			text.alignment = TextAnchor.MiddleCenter;

			text.font = font;

			text.color = Color.black;

			return text;
		}

		public static Text CreateDropDown(this GameObject dropDown, Canvas canvas, Font font)
		{
			dropDown.layer = canvas.gameObject.layer;
			dropDown.transform.SetParent(canvas.transform);

			var dropdown = dropDown.AddComponent<Dropdown>();
			var image = dropDown.AddComponent<Image>();

			dropdown.targetGraphic = image;

			var label = new GameObject("Text");

			Text text = label.AddComponent<Text>();
			label.transform.SetParent(dropDown.transform);

			text.alignment = TextAnchor.MiddleCenter;

			text.font = font;

			text.color = Color.black;

			return text;
		}

	}
}
