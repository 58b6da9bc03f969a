using UnityEngine;
using AnimationOrTween;

public enum TimeOfDay 
{ Day, Night }

namespace AnimationOrTween
{
	/// <summary>
	/// State the direction a tween should play. Used by certain tweeners like TweenPosition, TweenColor and others to specify the direction
	/// of animation or to allow for toggling of the current value, whatever it may be. Toggling works the best with buttons.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// The values -1 and 1 can serve directly as sign multipliers, with 0 meaning toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	/// <summary>
	/// Specify what to do with the object after the tween has finished. Starting the tween may have activated some colliders or objects.
	/// Alternatively, specifying an OnFinished delegate in code may have also activated something.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// These values line up with Direction, so a finished direction can be compared straight
		/// against the condition.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	/// <summary>
	/// When starting a tween you can specify whether the object should be set to enabled and what to do if the game object was disabled.
	/// </summary>
	
	public enum EnableCondition
	{
		/// <summary>
		/// IgnoreDisabledState is the only option that plays without changing a disabled object.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
