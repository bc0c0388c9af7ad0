/*
 * Base class for settings-panel entries. It caches the required Button and CanvasGroup for the
 * panel's listeners and fades, and reports through Available whether the panel shows the entry.
 * Subclasses narrow that check further.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(CanvasGroup))]
	public class SettingsPanelOption : MonoBehaviour
	{
		#region Fields

		public bool android;
		public bool ios;
		public bool tvos;

		private Button mButton;
		private CanvasGroup mCanvasGroup;

		#endregion

		#region Methods

		protected virtual void Awake()
		{
			mButton = GetComponent<Button>();
			mCanvasGroup = GetComponent<CanvasGroup>();
		}

		#endregion

		#region Properties

		public virtual Button Button
		{
			get
			{
				// Falls back to a lookup when read before Awake has cached the button.
				return mButton != null ? mButton : GetComponent<Button>();
			}
		}

		public virtual CanvasGroup CanvasGroup
		{
			get
			{
				return mCanvasGroup;
			}
		}

		public virtual bool Available
		{
			get
			{
				return android;
			}
		}

		#endregion
	}
}
