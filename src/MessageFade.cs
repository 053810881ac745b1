/// <summary>
/// Fades a GUIText in, holds it, fades it out, then removes it. Start gives the text its own copy
/// of the material so the colour changes touch only this text. The fade coroutine raises alpha by
/// deltaTime, so fading in takes about 1 s. It then waits 2 s and lowers alpha at half rate, taking
/// about 2 s. Finally it destroys the material copy and this GameObject.
/// </summary>
public class MessageFade : UnityEngine.MonoBehaviour
{
	UnityEngine.Material material;

	protected void Start ()
	{
		UnityEngine.GUIText tex = GetComponent<UnityEngine.GUIText>();
		
		// A private copy, so other texts sharing the original material keep their colour.
		material = (UnityEngine.Material)UnityEngine.Object.Instantiate(tex.material);
		
		tex.material = material;
		
		StartCoroutine(fade());
	}
	
	System.Collections.IEnumerator fade ()
	{
		float alpha = 0;
		
		while (alpha < 1)
		{
			alpha += UnityEngine.Time.deltaTime;
			// Alpha can overshoot slightly on the last step, for example 0.98 + 0.03 = 1.01,
			// before the loop ends.
			material.color = new UnityEngine.Color(0, 0, 0, alpha);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		
		yield return new UnityEngine.WaitForSeconds(2);
		
		while (alpha > 0)
		{
			alpha -= UnityEngine.Time.deltaTime * 0.5f;
			material.color = new UnityEngine.Color(0, 0, 0, alpha);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		
		// The instantiated material is owned by this object, so it is destroyed along with it.
		UnityEngine.Object.Destroy(material);
		UnityEngine.Object.Destroy(gameObject);
	}
}
