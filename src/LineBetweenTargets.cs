/*
 * Keeps TargetLine's first two points on StartPoint and EndPoint, re-set every frame so the line
 * follows moving targets.
 */
using UnityEngine;

public class LineBetweenTargets : MonoBehaviour
{
    public LineRenderer TargetLine;
    public Transform StartPoint;
    public Transform EndPoint;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        TargetLine.SetPosition(0,StartPoint.position);
        TargetLine.SetPosition(1,EndPoint.position);
    }
}
