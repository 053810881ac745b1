 /*
  * Builds a circular route of ten points around a given point in the XZ plane.
  */
 using System; 
using System.Collections.Generic; 
using UnityEngine; 

public static class PathHelper 
{ 
    public static List<Vector3> RouteAroundPoint(Vector3 point, float radius) 
    { 
        var list = new List<Vector3>(10); 
        float angle = UnityEngine.Random.Range(0f, Mathf.PI); 
        for (int i = 0; i < 10; i++) { 
            var pos = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * radius + point; 
            list.Add(pos); 
            // Steps an eighth of a turn, so the last two points repeat the first two.
            angle += Mathf.PI / 4f; 
        } 
        return list; 
    } 
} 
