/*
 * Shows a yes/no question box and remembers which EventManager action and parameter to run.
 * SelectAction runs it through EventManager only on yes, then resets the pending values and hides
 * the box.
 */
using UnityEngine;

public class QuestionPop : MonoBehaviour
{
    public static QuestionPop Instance;

    public GameObject MessageBox;
    public UITweener MessageBoxTween;
    public UILabel MessageBoxQuestion;

    EventManager.ButtonType PendingAction;
    int PendingParam;
    EventDelegate RemoveOnFinish;

    void Awake()
    {
        Instance = this;
    }

    public void DisplayMessage(string Message, EventManager.ButtonType YesAction, int AdditionalParam)
    {
        PendingAction = YesAction;
        PendingParam = AdditionalParam;

        MessageBox.SetActive(true);
        MessageBoxQuestion.text = Message;
    }

    public void SelectAction(bool IsYes)
    {
        if(IsYes == true)
            EventManager.Instance.RunEvent(PendingAction, PendingParam);

        // After an answer the pending action falls back to GoMainMenu with parameter 0, which a
        // later yes would run if no new DisplayMessage came first.
        PendingAction = EventManager.ButtonType.GoMainMenu;
        PendingParam = 0;

        ForceDisable();
    }

    public void ForceDisable()
    {
        MessageBox.SetActive(false);
    }
}
