/*
 * Each frame it walks the targets list and drives a fixed pool of ten markers and ten lifebars
 * created under this transform on the GUI layer. A target inside the main camera's view gets a
 * lifebar just below it, scaled by its life. A target outside the view gets an arrow marker on the
 * screen edge, pointing away from the centre. Pool entries with no target are hidden. Colours come
 * from the target's group and peace flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cursor : MonoBehaviour
{
    public Transform markerSource;
    public Transform lifebarSource;
    public Material alliesMaterial;
    public Material neutralMaterial;
    public Material enemiesMaterial;
    
    public List<Target> targets;
    
    Transform[] markers;
    Transform[] lifebars;
    Vector3 lifebarScale;
    
    static Vector3 viewportCenter = new Vector3(0.5f, 0.5f, 0);
    
    protected void Start()
    {
        lifebarScale = lifebarSource.localScale;
        // Targets beyond the tenth are never shown.
        markers = new Transform[10];
        lifebars = new Transform[10];
        for (int i = 0; i < 10; i++) {
            markers[i] = (Transform)Instantiate(markerSource);
            markers[i].gameObject.layer = World.GUI_LAYER;
            markers[i].parent = transform;
            markers[i].localScale = new Vector3(0.2f, 0.2f, 0.2f);
            
            lifebars[i] = (Transform)Instantiate(lifebarSource);
            lifebars[i].gameObject.layer = World.GUI_LAYER;
            lifebars[i].parent = transform;
        }
    }
    
    protected void Update()
    {
        updateMarkers();
    }
    
    /// <summary>
    /// Moves a viewport point onto the border of the unit square along the ray from the centre.
    /// Points behind the camera (z &lt; 0) are first mirrored through the centre, because their
    /// projected x and y come out inverted. Example: (1.5, 0.75) gives p = (1, 0.25), px = 2 and py
    /// = 0.5, so r = (0.5, 0.125) and the result is (1, 0.625) on the right edge.
    /// </summary>
    Vector3 trunkViewport(Vector3 point)
    {
        if (point.z < 0) {
            point = viewportCenter * 2 - point;
        }
        Vector3 p = point - viewportCenter;
        Vector3 r;
        float px = Mathf.Abs(p.x/(0.5f));
        float py = Mathf.Abs(p.y/(0.5f));
        
        if (Mathf.Abs (px) > Mathf.Abs (py)) {
            r = p/px;
        } else {
            r = p/py;
        }
        
        r.z = 0;
        
        return r + viewportCenter;
    }
    
    /// <summary>
    /// The own-group check comes first, so an allied target that also has peace set still uses the
    /// allies material.
    /// </summary>
    Material getMaterial(Target target)
    {
        if (target.group == World.MY_GROUP) {
            return alliesMaterial;
        }
        if (target.peace) {
            return neutralMaterial;
        }
        return enemiesMaterial;
    }
    
    void updateMarkers()
    {
        var camera = Camera.main;
        var guicamera = UICamera.currentCamera;
        Vector3 wc = UICamera.currentCamera.ViewportToWorldPoint(viewportCenter);
        int i = 0;
        if (targets != null) {
            // The loop stops at the first null or destroyed target, and every slot from that index
            // on is hidden by the loop below.
            for (; i < markers.Length && i < targets.Count && targets[i]; i++) {
                var target = targets[i];
                var lifebar = lifebars[i];
                var marker = markers[i];
                Vector3 vp = camera.WorldToViewportPoint(target.position);
                // Only points in front of the camera and strictly inside the viewport count as
                // on-screen.
                if (vp.z > 0 && vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1) {
                    vp.z = 0;
                    marker.gameObject.SetActiveRecursively(false);
                    lifebar.gameObject.SetActiveRecursively(true);
                    // Lowering by 0.05 of the viewport height places the bar below the target.
                    vp.y -= 0.05f;
                    Vector3 p = guicamera.ViewportToWorldPoint(vp);
                    lifebar.position = p;
                    Vector3 scale = lifebarScale;
                    // Only the width changes: the original x scale is multiplied by the target's
                    // life progress.
                    scale.x *= target.GetLifeProgress();
                    lifebar.localScale = scale;
                    lifebar.renderer.sharedMaterial = getMaterial(target);
                } else {
                    marker.gameObject.SetActiveRecursively(true);
                    lifebar.gameObject.SetActiveRecursively(false);
                    
                    Vector3 p = trunkViewport(vp);
                    Vector3 w = guicamera.ViewportToWorldPoint(p);
                    Vector3 d = w - wc;
                    marker.position = w;
                    // The marker looks along the direction from the screen centre to its edge
                    // point, with the GUI camera's backward axis as up, so it points toward the
                    // off-screen target.
                    marker.rotation = Quaternion.LookRotation(d, -guicamera.transform.forward);
                    marker.renderer.sharedMaterial = getMaterial(target);
                }
            }
        }
        for (; i < markers.Length; i++)
        {
            markers[i].gameObject.SetActiveRecursively(false);
            lifebars[i].gameObject.SetActiveRecursively(false);
        }
    }
}
