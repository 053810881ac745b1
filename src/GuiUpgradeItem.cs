/*
 * Shows an upgrade level as a row of on and off stars, and a price label.
 */
using UnityEngine;

public class GuiUpgradeItem : MonoBehaviour {
  public int level;
  public int price;
  public UILabel priceLabel;
  public UISprite[] starsOn;
  public UISprite[] starsOff;

  protected void Start () {
    useGUILayout = false;
  }
	
  public void UpdateItem() {
    // The first level stars are on and the rest off. Example: level 2 with five stars gives two on
    // and three off. starsOn must be at least as long as starsOff.
    for(int i = 0; i < starsOff.Length; i++) {
      if(i >= level) starsOff[i].enabled = true;
      else starsOff[i].enabled = false;
      starsOn[i].enabled = !starsOff[i].enabled;
    }
    // Example: price 1500 is shown as "$1,500".
    priceLabel.text = price.ToString("$#,##0");
  }
}
