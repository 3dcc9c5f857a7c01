/*
 * Lets UI raycasts through this object's filter only while Blocked is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastBlockComponent : MonoBehaviour,ICanvasRaycastFilter {

    public bool Blocked = false;

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return Blocked;
    }
}
