/*
 * Pauses game time while this object is enabled and restores normal speed when it is disabled.
 */
using UnityEngine;

public class GuiTimeStop : MonoBehaviour {
  void Start () {
    useGUILayout = false;
  }

  protected void OnEnable() {
    Time.timeScale = 0;
  }

  protected void OnDisable() {
    Time.timeScale = 1;
  }
}
