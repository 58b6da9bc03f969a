/*
 * Shows on a TextMesh the rounded distance in metres from the motorcycle body to this object, so
 * 12.6 becomes "13m". Under a LoopScript that is not current, the text is blanked instead.
 */
using UnityEngine;

public class PlaneDistance : MonoBehaviour
{

    TextMesh SelfMesh;
    Color SelfColor;
    LoopScript SelfLoop;

    // Use this for initialization
    void Awake()
    {
        SelfMesh = GetComponent<TextMesh>();
        SelfLoop = GetComponentInParent<LoopScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (SelfLoop != null && !SelfLoop.isCurrent)
        {
            SelfMesh.text = string.Empty;
            return;
        }

        float distance = Vector3.Distance(Motorcycle_Controller.Instance.body.position, transform.position);
        SelfMesh.text = Mathf.RoundToInt(distance).ToString() + "m";
    }
}
