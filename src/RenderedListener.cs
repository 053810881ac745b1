 /*
  * Forwards Unity's visibility callbacks from renderers to another component, which need not have
  * a renderer of its own.
  */
 using System; 
using UnityEngine; 

public class RenderedListener : MonoBehaviour 
{ 
    public Component target; 

    public static void Add(Component component, Component target, string tag) { 
        Renderer[] renderers = component.GetComponentsInChildren<Renderer>(); 
        foreach (Renderer r in renderers) { 
            // A null or empty tag attaches a listener to every renderer in the hierarchy;
            // otherwise only to renderers with that tag.
            if (String.IsNullOrEmpty(tag) || (r.gameObject.tag == tag)) { 
                RenderedListener li = r.gameObject.AddComponent<RenderedListener>(); 
                li.target = target; 
            } 
        } 
    } 

    private void OnBecameVisible() { 
        // A destroyed target tests false, so nothing is sent.
        if (target) target.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver); 
    } 

    private void OnBecameInvisible() { 
        if (target) target.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver); 
    } 
} 
