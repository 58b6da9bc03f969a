using UnityEngine;
using System.Collections.Generic;

public class StartPointRandomizer : MonoBehaviour {

    public List<GameObject> StartPoints = new List<GameObject>();
	
    void Start () {
        if (StartPoints.Count > 0)
        {
            // The integer range leaves out its upper end, so each start point is equally likely.
            int IndexUse = Random.Range(0, StartPoints.Count);            
            StartPoints[IndexUse].AddComponent<StartPoint>();
        }
	}
}
