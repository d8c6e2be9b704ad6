/*
 * Converts rects given as fractions of the screen into pixel rects, and maps a few exact
 * resolutions to an aspect-ratio value.
 */
using CytaVan.Core;
using UnityEngine;

namespace CytaVan.Utils
{
	public static class ScreenUtil
	{
		public static Rect NormalizeRect(Rect rect)
		{
			rect = new Rect(rect.x * Screen.width, Screen.height * rect.y, Screen.width * rect.width, Screen.height * rect.height);
			return rect;
		}

		public static Rect RectCenterX(Rect rect)
		{
			// rect.x is ignored: x is half the screen minus half the scaled width, which centres
			// the rect. For example, width 0.5 on a 1000 px screen gives x 250.
			rect = new Rect(Screen.width / 2 - rect.width / 2f * Screen.width, Screen.height * rect.y, Screen.width * rect.width, Screen.height * rect.height);
			return rect;
		}

		public static AspectRation GetAspectRation(int width, int height)
		{
			if (width == 1024 && height == 768)
				return AspectRation.e4x3;
			
			if (width == 2048 && height == 1536)
				return AspectRation.e4x3;
			
			if (width == 960 && height == 640)
				return AspectRation.e3x2;
			
			// Any resolution not matched exactly, including portrait sizes, falls back to 16x9.
			return AspectRation.e16x9;
		}
	}
}
