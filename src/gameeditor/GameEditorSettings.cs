/*
 * Layout settings asset for the game editor with one set for desktop and one for mobile. Every
 * size getter reads from whichever set was last chosen with EnableMobileUI or EnableDesktopUI.
 * Until one of them runs, the current set stays at its default value.
 */
using UnityEngine;

namespace zaltanix.gameeditor
{
	[CreateAssetMenu(fileName = "GameEditorSettings", menuName = "Zaltanix/Game Editor Settings")]
	public class GameEditorSettings : ScriptableObject 
	{
		[SerializeField] PlatformGameEditorSettings desktopUI;
		[SerializeField] PlatformGameEditorSettings mobileUI;

		/// <summary>
		/// Points at one of the two serialized sets; it is switched only by the Enable methods
		/// below.
		/// </summary>
		protected PlatformGameEditorSettings _currentPlatformSettings;

		public PlatformGameEditorSettings currentPlatformSettings
		{
			get
			{
				return this._currentPlatformSettings;
			}
		}

		/// <summary>
		/// Each layout getter from here down forwards to the same field of the currently selected
		/// platform set.
		/// </summary>
		public int menuBarHeight
		{
			get
			{
				return this._currentPlatformSettings.menuBarHeight;
			}	
		}

		public int menuBarPadding
		{
			get
			{
				return this._currentPlatformSettings.menuBarPadding;
			}	
		}

		public int menuBarButtonWidth
		{
			get
			{
				return this._currentPlatformSettings.menuBarButtonWidth;
			}	
		}

		public int menuWidth
		{
			get
			{
				return this._currentPlatformSettings.menuWidth;
			}	
		}

		public int menuHeight
		{
			get
			{
				return this._currentPlatformSettings.menuHeight;
			}	
		}

		public int menuButtonW
		{
			get
			{
				return this._currentPlatformSettings.menuButtonW;
			}	
		}

		public int menuY
		{
			get
			{
				return this._currentPlatformSettings.menuY;
			}	
		}

		public int fontSize
		{
			get
			{
				return this._currentPlatformSettings.fontSize;
			}	
		}

		public int toggleSize
		{
			get
			{
				return this._currentPlatformSettings.toggleSize;
			}	
		}
       
#region Public Methods

		/// <summary>
		/// Selecting a set affects every getter at once.
		/// </summary>
		public void EnableMobileUI()
		{
			this._currentPlatformSettings = mobileUI;
		}

		public void EnableDesktopUI()
		{
			this._currentPlatformSettings = desktopUI;
		}

#endregion
	}
}
