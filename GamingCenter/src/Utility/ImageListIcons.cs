using System;

namespace GamingCenter.Utility
{
	/// <summary>Current state of this image</summary>
	[Flags]
	public enum ImageListDrawStateConstants
	{
		/// <summary>ILS_ALPHA - Draws the icon using alpha blending. The value of rgbFg is used to derive the alpha value when the DrawIndirect function is called as follows:
		/// <list type="bullet">
		/// <item><description>If rgbFg value is CLR_NONE, the image is drawn using the alpha channel. This is equal to a rgbFg alpha value of zero.</description></item>
		/// <item><description>If rgbFg value is CLR_DEFAULT, the image is drawn 50 percent using the alpha channel.</description></item>
		/// <item><description>If rgbFg is a value other than CLR_NONE or CLR_DEFAULT, the image is blended with the color specified by rgbFg. The drawing is 50 percent alpha blended in this case.</description></item>
		/// </list>
		/// </summary>
		ILS_ALPHA = 0x8,
		/// <summary>ILS_GLOW - The icon is drawn with a glow effect which has the color specified in rgbFx. The icon itself is drawn using blending specified by rgbFg. The source colors must be black and shades of gray. Black is transparent, and brighter colors are more opaque. For ILS_GLOW to work, ILD_SELECTED must be set.</summary>
		ILS_GLOW = 0x1,
		/// <summary>ILS_NORMAL - The icon is not expanded.</summary>
		ILS_NORMAL = 0x0,
		/// <summary>ILS_SATURATE - The icon is saturated by the color specified in rgbFx. Using ILS_SATURATE results in a tinting effect.</summary>
		ILS_SATURATE = 0x4,
		/// <summary>ILS_SHADOW - The icon is drawn with a drop shadow that has the color specified in rgbFx.</summary>
		ILS_SHADOW = 0x2
	}

	/// <summary>
	///	Group flags for GetFileInfo
	/// </summary>
	[Flags]
	public enum ShellIconStateConstants
	{
		/// <summary>
		/// Normal is zero and adds nothing to a combination. Test it by equality, because
		/// HasFlag(0) is always true.
		/// </summary>
		ShellIconStateNormal = 0x00000000,       // icon state in not specified
		ShellIconStateLinkOverlay = 0x00008000,// apply the shortcut icon overlay
		ShellIconStateSelected = 0x00010000,     // apply the selected color blend ((COLOR_HIGHLIGHT, 50)) blend
		/// <summary>
		/// Values are bits and can be combined, e.g. LinkOverlay | Selected = 0x18000.
		/// </summary>
		ShellIconStateOpen = 0x000000002,        // for folders only. get the open folder version
		ShellIconAddOverlays = 0x000000020,        // apply all shell icon state overlays
	}

	/// <summary>
	/// Defines the size of images to return
	/// </summary>
	public enum SysImageListSize
	{
		/// <summary>
		/// These are plain indices, not flags. jumbo is 4, not 3, so values cannot be counted up.
		/// </summary>
		largeIcons = 0x0, // 32x32
		smallIcons = 0x1, // 16x16
		extraLargeIcons = 0x2, // 48x48
		jumbo = 0x04 // 256x256
	}
}
