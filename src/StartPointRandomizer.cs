using UnityEngine;
using System.Collections.Generic;

public class StartPointRandomizer : MonoBehaviour {

    public List<GameObject> StartPoints = new List<GameObject>();
	
    void Start () {
        if (StartPoints.Count > 0)
        {
            // Rounding a float in 0..Count-1 makes the end indices half as likely.
            int IndexUse = Mathf.RoundToInt(Random.Range(0f, StartPoints.Count - 1f));            
            StartPoints[IndexUse].AddComponent<StartPoint>();
        }
	}
}
