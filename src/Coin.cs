/*
 * Bobs a coin around its starting local position and spins it every frame.
 */
using UnityEngine;

public class Coin : MonoBehaviour {	
	private Transform myTransform;	
	private Vector3 startPos;
	
	private float tVal;
	private float bVal;
	
	void Awake()
	{		
		startPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		myTransform = transform;		
	}

    // Update is called once per frame
    void Update()
    {
        tVal += Time.deltaTime;
        // A sine with amplitude 0.05 and angular speed 3 repeats about every 2.1 seconds.
        bVal = Mathf.Sin(tVal * 3) * 0.05f;

        myTransform.localPosition = startPos + new Vector3(0, bVal, 0);

        // Spins at 120 degrees per second, so one turn every 3 seconds.
        myTransform.localEulerAngles = new Vector3(-90, tVal * 120, 0);
    }
}
