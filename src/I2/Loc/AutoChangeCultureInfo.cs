/*
 * Turns on culture-info changing in LocalizationManager when the component starts.
 */
using UnityEngine;

namespace I2.Loc
{
	public class AutoChangeCultureInfo : MonoBehaviour
	{
		// Use this for initialization
		public void Start () 
		{
            LocalizationManager.EnableChangingCultureInfo(true);
		}	
	}
}
