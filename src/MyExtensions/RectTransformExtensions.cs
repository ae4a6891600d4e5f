using UnityEngine;

namespace MyExtensions {
	public static class RectTransformExtensions {

		public static void SetSize(this RectTransform trans, Vector2 newSize)
		{
			trans.sizeDelta = newSize;
		}

		/// <summary>
		/// Puts the left top corner at newPos, from the pivot and the size.
		/// </summary>
		public static void SetLeftTopPosition(this RectTransform trans, Vector2 newPos)
		{
			Vector2 size = trans.rect.size;
			trans.localPosition = new Vector3(newPos.x + trans.pivot.x * size.x, newPos.y - (1f - trans.pivot.y) * size.y, trans.localPosition.z);
		}

		/// <summary>
		/// Puts the right top corner at newPos, from the pivot and the size.
		/// </summary>
		public static void SetRightTopPosition(this RectTransform trans, Vector2 newPos)
		{
			Vector2 size = trans.rect.size;
			trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * size.x, newPos.y - (1f - trans.pivot.y) * size.y, trans.localPosition.z);
		}

		/// <summary>
		/// Puts the right bottom corner at newPos, from the pivot and the size.
		/// </summary>
		public static void SetRightBottomPosition(this RectTransform trans, Vector2 newPos)
		{
			Vector2 size = trans.rect.size;
			trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * size.x, newPos.y + trans.pivot.y * size.y, trans.localPosition.z);
		}

	}
}
