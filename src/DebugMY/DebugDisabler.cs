/*
 * Holds a debug on/off flag reachable through a static Instance, which Awake points at this
 * component.
 */
using UnityEngine;

namespace DebugMY
{
	public class DebugDisabler : MonoBehaviour {

		
		
		public static DebugDisabler Instance;
		public bool IsDebugEnabled = true;

		
		public bool IsDebug()
		{
			return IsDebugEnabled;
		}
		
		
		void Awake()
		{
			Instance = this;
			
			Debug.LogWarning ("DebugDisabler //DebugMY: Debug ENABLED");
		}
		
	}

}
