 /*
  * Sinking debris: after floating, it waits, then turns toward a set rotation while its waterline
  * drops and it bobs, until it is destroyed.
  */
 using UnityEngine; 
using System.Collections; 

public class Garbage : Cinematic { 
    public Quaternion rotation = Quaternion.identity; 

    override public void Float() { 
        base.Float(); 
        StartCoroutine(deepAction(3f)); 
    } 

    public void Deep(float waitTime) { 
        StartCoroutine(deepAction(waitTime)); 
    } 

    IEnumerator deepAction(float waitTime) { 
        isFloating = true; 
        var lifeTime = 0f; 
        var trans = transform; 
        var waitSec = new WaitForSeconds(waitTime); 
        var waitEnd = new WaitForEndOfFrame(); 
        yield return waitSec; 
        while (true) { 
            trans.rotation = Quaternion.Lerp(trans.rotation, rotation, Time.deltaTime); 
            // Drops 0.3 units per second, so a waterline starting at 0 passes -3 after 10 seconds.
            waterline -= Time.deltaTime * 0.3f; 
            if (waterline < -3f) { 
                Destroy(gameObject); 
            } 
            lifeTime += Time.deltaTime; 
            // Adding the x position offsets the bob phase, so neighbouring pieces do not move in
            // step.
            var angle = Time.timeSinceLevelLoad + trans.position.x; 
            var pos = trans.position; 
            pos.y = Mathf.Sin(angle) * 0.3f + waterline; 
            trans.position = pos; 
            yield return waitEnd; 
        } 
    } 
} 
