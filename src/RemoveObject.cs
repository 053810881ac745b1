/*
 * Destroys its game object as soon as it starts.
 */
using UnityEngine;

public class RemoveObject : MonoBehaviour {
  void Start () {    
    Destroy(gameObject);
  }
  
  void Update () {
  }
}
