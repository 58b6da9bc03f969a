/*
 * Records this object's ground track as flattened points, newest first, for the map trail. A point
 * is added once the object is at least PointSpacing from the newest point, and the list stays
 * below DecayLimit. Instance is set on enable and cleared on disable, so readers check it for
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapLineRendererManager : MonoBehaviour {
	public static MapLineRendererManager Instance;
	
	public List<Vector3> FlightPositions { get; private set; }
	
	public int DecayLimit = 100;
	
	private float CachedDecayLimit;
	
	private float PointSpacing = 8.0f;
	
	void Awake() {
		FlightPositions = new List<Vector3>();
	}
	
	void OnEnable() {
		Instance = this;
		CachedDecayLimit = DecayLimit;
	}
	
	void OnDisable() {
		Instance = null;
	}
	
	void Update () {
		
		Vector3 FlatPosition = transform.position;
		FlatPosition.y = 0;
		
		if(FlightPositions.Count <= 0 || Vector3.Distance(FlatPosition, FlightPositions[0]) >= PointSpacing) {
			// When DecayLimit changes at runtime, points from index DecayLimit - 1 on are dropped
			// before the next insert.
			if(DecayLimit != CachedDecayLimit) {
				CachedDecayLimit = DecayLimit;
				
				for(int i = FlightPositions.Count - 1; i >= DecayLimit - 1 && i >= 0; i--) {
					FlightPositions.RemoveAt(i);
				}
			}
			
			FlightPositions.Insert(0, new Vector3(transform.position.x, 0, transform.position.z) );
			// With DecayLimit 100, the insert makes 100 points and index 99 is removed, leaving at
			// most 99.
			if(FlightPositions.Count >= DecayLimit) {
				FlightPositions.RemoveAt(DecayLimit - 1);
			}
		}
	}
}
