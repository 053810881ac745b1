using UnityEngine;

public class QuestPointer : MonoBehaviour {
	
	private bool isVisible;
	
	private Transform _transform;
	private Transform cameraTransform;
	private Material material;
	private Color color;
	private Renderer _renderer;
	
	public float minDistance = 100;
	public float maxDistance = 350;
	
	protected void Start(){
		cameraTransform = Camera.main.transform;
		_transform = transform;
		_renderer = renderer;
		material = renderer.material;
		color = material.color;
	}
	
	/// <summary>
	/// Alpha rises with camera distance. Example: min 100, max 350, distance 225 gives k = 0.5;
	/// closer than 125 hides the pointer.
	/// </summary>
	protected void Update(){
		// Refreshed every tenth frame, while a camera sees the pointer or while it is hidden by
		// distance (a disabled renderer is seen by no camera).
		if((isVisible || !_renderer.enabled) && Time.frameCount % 10 == 0){
			float dist = (_transform.position - cameraTransform.position).magnitude;
			dist = Mathf.Min(maxDistance, Mathf.Max(minDistance, dist)); 
			float k = (dist - minDistance) / (maxDistance - minDistance);
			color = new Color(color.r, color.g, color.b, k);
			material.color = color;
			_renderer.enabled = k > 0.1F;
		}
	}
	
	protected void OnBecameVisible(){
		isVisible = true;
	}
	
	protected void OnBecameInvisible(){
		isVisible = false;
	}
	
}
