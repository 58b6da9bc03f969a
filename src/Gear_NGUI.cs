/*
 * Shows or hides a gear indicator sprite. Each time the object is enabled, it picks the forwards
 * or reverse sprite from ControlManager's IsGearForward, so a change is only shown after the
 * object is re-enabled.
 */
using UnityEngine;

public class Gear_NGUI : MonoBehaviour {

	public static Gear_NGUI Instance;
  public UISprite SelfSprite;


  void Awake () {
  	Instance = this;
  }

  public void HideGear(){
    gameObject.SetActive(false);
  }

  public void ShowGear(){
    gameObject.SetActive(true);
  	gameObject.GetComponent<UISprite>().enabled = true;
  }

  void RefreshCurrentSprite(){
    Debug.Log("Gear_NGUI : RefreshCurrentSprite");

    SelfSprite.spriteName = (ControlManager.Instance.IsGearForward) ? "gear_forwards" : "gear_reverse";
  }

  void OnEnable(){
    RefreshCurrentSprite();
  }
}
