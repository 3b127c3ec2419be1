/*
 * Serializable integer layout values for an editor's menu bar and menus, plus font and toggle
 * sizes; it contains no logic.
 */
using System;

namespace zaltanix.gameeditor
{
	[Serializable]
	public class PlatformGameEditorSettings
	{
		public int menuBarHeight;
		public int menuBarPadding;
		public int menuBarButtonWidth;
		public int menuWidth;
		public int menuHeight;
		public int menuButtonW;
		public int menuY;
		public int fontSize;
		public int toggleSize;
	}
}
