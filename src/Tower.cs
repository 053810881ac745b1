/*
 * Stationary target that shoots at whatever its radar finds. Start fixes life at 100 and damage at
 * 15, overriding the inspector value, and starts aim. After 1 second, aim checks every half second
 * and fires from every fire point once the 4-second cooldown has run out and the radar returns a
 * point. On crush it spawns an explosion, detaches the model and gives it the ruins mesh before
 * base handling.
 */
using UnityEngine;
using System.Collections;

public class Tower : Target {
	
	private const float towerFireTime = 4F;
	
	private const float ballSpeed = 4F;
	private const float ballRange = 16F;
	private const float towerLife = 100F;
	private const float towerPower = 15.0F;
	
	public GameObject model;
	public Mesh ruinsMesh;
	
	public GameObject finalExplosionSource;
	public AudioClip audioCannon;
	
	public Transform[] firePoints;
	
	public float ballDamage = 10.0F;
	
	protected override void Start(){
		base.Start();
		StartCoroutine(aim());
		life = towerLife;
		ballDamage = towerPower;
	}
	
	protected override void OnCrush(){
		Instantiate(finalExplosionSource, _transform.position, Quaternion.identity);
		model.transform.parent = null;
		model.GetComponent<MeshFilter>().sharedMesh = ruinsMesh;
		base.OnCrush();
	}
	
	private void fire(Vector3 point){
		World world = World.sharedWorld;
		foreach(Transform source in firePoints){
			// Each cannon aims at a random spot within 1.5 units of the point on the horizontal
			// plane.
			Vector2 offset = Random.insideUnitCircle * 1.5F;
			Vector3 target = point + new Vector3(offset.x, 0, offset.y);
			world.Fire(source.position, target, ballSpeed, ballDamage, gameObject, world.kernelSource);
		}
		SfxQueue.PlayClipAtPoint(audioCannon, _transform.position);
	}
	
	private IEnumerator aim(){
		
		yield return new WaitForSeconds(1.0F);
		
		float fireTime = 0.0F;
		
		while(true){
			
			Vector3 point;
			
			if(fireTime <= 0.0F){
				if(radar.GetFirePointAround(ballRange, ballSpeed, out point)){
					fireTime = towerFireTime;
					fire(point);
				}
			}
			
			yield return new WaitForSeconds(0.5F);
			// The cooldown keeps falling while idle: after a shot, 4 goes to 0 in eight
			// half-second steps, so the next shot comes no sooner than 4 seconds.
			fireTime -= 0.5F;
		}
		
	}
	
}
