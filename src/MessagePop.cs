using UnityEngine;

/// <summary>
/// @brief A class that pops up text boxes in the upper left hand corner of the screen, allowing for
/// messages across all game modes to be displayed in a unified manner.
/// </summary>
public class MessagePop : MonoBehaviour {
	
	/// The instance of the MessagePop.
	public static MessagePop Instance;
	
	/// The Box that allows the object to be displayed/hidden on command.
	public GameObject MessageBox;
	
	/// The UITweener component on the MessageBox.
	public UITweener MessageBoxTween;
	
	/// The title of the text being displayed.
	public UILabel MessageBoxTitle;
	
	/// The content of the text being displayed.
	public UILabel MessageBoxDescription;
	
	void Awake() {
		Instance = this;
	}
	
	/// Parameters:
	/// Title: The display text of the messages title.
	/// Message: The display text of the body of the message.
	/// 
	/// Description:
	/// On activation, shows the MessageBox and restarts its tween,
	/// and sets the title and description of the current message.
	public void DisplayMessage (string Title, string Message) {
            // Activated first so the tween runs on an active object.
            MessageBox.SetActive(true);
            // Playing and then resetting restarts the tween from its start on every call, even if
            // an earlier message is still animating.
            MessageBoxTween.PlayForward();
            MessageBoxTween.ResetToBeginning();
            MessageBoxTitle.text = Title;
            MessageBoxDescription.text = Message;
	}
	
	/// Force Disables the message pop.
	public void ForceDisable () {
            // Hides the box immediately, without running the tween back.
            MessageBox.SetActive(false);
	}
}
