/*
 * An option that is always reported unavailable, so SettingsPanel.RefreshOptions deactivates it.
 */
namespace App.Components.UI
{
	public class SettingsPanelLeaderboardsOption : SettingsPanelOption
	{
		#region Properties

		public override bool Available
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
