/*
 * Plays a list of UITweeners one at a time: each PlayNextTween call restarts the next tween, with
 * a half-second pause when it wraps to the first. It can also swap a UISprite between two sprite
 * names, either on call or every AutoTimer seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TweenTogether : MonoBehaviour {

    public string SpriteNameOriginal;
    public string SpriteNameNew;
    public UISprite SelfSprite;
    
    /// <summary>
    /// Seconds between automatic sprite toggles; 0 or less turns the automatic toggle off.
    /// </summary>
    public float AutoTimer;
    
    private float AutoCounter;
    
    public List<UITweener> Tweens = new List<UITweener>();
    private int CurTweenID;
    
    void OnEnable()
    {
        // Only the first tween is enabled here; the others start when PlayNextTween reaches them.
        if (Tweens.Count > 0)
            Tweens[0].enabled = true;
    }
    
    void Update()
    {
        if (AutoTimer > 0f) {
            AutoCounter += Time.deltaTime;
            
            if (AutoCounter >= AutoTimer) {
                ToggleSprite();
                AutoCounter = 0f;
            }
        }
    }
    
    public void ToggleSprite()
    {
        // Any sprite name other than SpriteNameNew counts as the original, so toggling from it
        // switches to the new one.
        if (SelfSprite.spriteName == SpriteNameNew)
            SetOriginalSprite();
        else
            SetNewSprite();
    }
    
    public void SetNewSprite()
    {
        SelfSprite.spriteName = SpriteNameNew;
    }
    
    public void SetOriginalSprite()
    {
        SelfSprite.spriteName = SpriteNameOriginal;
    }
    
    public void PlayNextTween()
    {
        StartCoroutine(ProcessNextTween());
    }
    
    IEnumerator ProcessNextTween()
    {
        // CurTweenID starts at 0, so the first call plays Tweens[1]. With three tweens, calls play
        // 1, 2, then 0 after the 0.5 s wait.
        CurTweenID++;
        if (CurTweenID >= Tweens.Count) {
            CurTweenID = 0;
            yield return new WaitForSeconds(0.5f);
        }
        
        // Resetting first makes a tween that already finished play again from its start.
        Tweens[CurTweenID].ResetToBeginning();
        Tweens[CurTweenID].PlayForward();
    }
}
