using System;

namespace MVPSystem
{
	#region commands
	/// <summary>
	/// MVP Commands are all listed here
	/// </summary>
	public enum Commands
	{
		/// <summary>
		/// Values follow declaration order from zero, so inserting a member renumbers the ones
		/// after it.
		/// </summary>
		Command_Settings,
		Command_SaveSettings,
		Command_TestSettings,
		Command_GetSettings,
		Command_CancelSettings
	};
	#endregion

	#region events
	/// <summary>
	/// Delegate that is fired when a user selects a menu item
	/// </summary>
	public delegate void MenuItemSelectedDelegate(object o);
	#endregion
}
