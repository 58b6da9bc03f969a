/*
 * Per-obstacle state that Wrapper uses for distance checks and marking objects for pooling.
 */
using UnityEngine;

public class cObject : MonoBehaviour
{
	public bool flagged;
	public float delta;

	private void Awake() { }

	private void Start() { }

	private void Update() { }
}
