/*
 * Switches the current localization language to _Language on click or through ApplyLanguage, only
 * when LocalizationManager reports that language as available.
 */
using UnityEngine;


namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour 
	{
		public string _Language;
	
		void OnClick() 
		{
            ApplyLanguage();
		}

        public void ApplyLanguage()
        {
            if (LocalizationManager.HasLanguage(_Language, true, true))
                LocalizationManager.CurrentLanguage = _Language;
        }
	}

}
