/*
 * Until a fixed date is reached, each Update destroys this component's game object. From that date
 * on, the object is left in place.
 */
using UnityEngine;

public class GuiCatGMG : MonoBehaviour {
  void Update () {
    if(System.DateTime.Now >= new System.DateTime(2012, 9, 14)) return;
    Destroy(gameObject);
  }
}
