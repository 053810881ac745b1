/*
 * Transform extensions: a first-child lookup and a look-at that is then turned sideways.
 */
using UnityEngine; 

public static class TransformHelper 
{ 
    public static Transform GetFirstChild(this Transform trans) 
    { 
        // Returns null when there are no children.
        if (trans.GetChildCount() > 0) return trans.GetChild(0); 
        return null; 
    } 

    public static void LookXAt(this Transform trans, Vector3 point, Vector3 up) { 
        trans.LookAt(point, up); 
        trans.RotateAround(trans.up, 90f); 
    } 
} 
