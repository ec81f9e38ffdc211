/*
 * Pairs an integer pixel index with its Color32 color value.
 */
using UnityEngine;

namespace UI
{
	public struct PixelInfo
	{
		public int index;

		public Color32 color;

		public PixelInfo(int _index, Color32 _color)
		{
			index = _index;
			color = _color;
		}
	}
}
