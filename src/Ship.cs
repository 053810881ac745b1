/*
 * A Target that sails, fires its cannons and reacts to hits. Steering input is turnSpeed in the
 * range -1 to 1. Moving starts movingAction, which smooths that input, the speed and a roll angle;
 * Update then applies the results to the transform. Stop swaps in stopAction, which brings the
 * ship to rest and makes it bob. The fireTime and additionFireTime cooldowns count down in Update
 * and gate plain and special shots. Sail and cannon levels plus the controller's skills raise turn
 * rate, speed, ball speed, damage and accuracy.
 */
using System;
using System.Collections;
using UnityEngine;


	[SelectionBase]
	public class Ship : Target
	{
		private const float FIRE_TIME = 3.5f;
		public const float MAX_HORIZONTAL_ANGLE = 20;
		public AudioClip audioCannon;
		public int levelSail;
		public int levelCannon;
		public bool stop;
		public bool noWay;
		public GameObject model;
		private Transform modelTransform;
		public Transform mirrorTransform;
		private float currentSpeed;
		private float currentSpeedSpeed;
		private float currentAngle;
		private float fireTime;
		private float additionFireTime;
		public float turnSpeed;
		public Ship leader;
		public Target target;
		public bool isVisible;
		public string achivementID;
		private float portAccepted;
		private Trail trail;
		public float turnCurrentSpeed;
		private int startFrame;
		public int requiredLevel;
		private Material sailMaterial;
		public bool availableInFullGame = true;
		public float ballSpeed = 4f;
		public int price = 10000;
		public float speed = 1f;
		public int cargoCapacity = 100;
		public Vector3 cannonCenter = new Vector3(0f, 0.5f, 0f);
		public float cannonStep = 0.5f;
		public float cannonDamage = 10f;
		public int cannonCount = 1;
		private Color _sailColor = new Color(0.4f, 0.4f, 0.4f, 1f);
		
		/// <summary>
		/// The setter recolors only renderers tagged MainRenderer; reading renderer.material gives
		/// each renderer its own material instance.
		/// </summary>
		public Color sailColor
		{
			get
			{
				return this._sailColor;
			}
			set
			{
				this._sailColor = value;
				Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					if (renderer.gameObject.tag == "MainRenderer")
					{
						renderer.material.color = this._sailColor;
					}
				}
			}
		}

		public Ship() : base() { }

		/// <summary>
		/// Keys written here must match those read in OnDecode.
		/// </summary>
		public override void OnEncode(Coder2 coder)
		{
			base.OnEncode(coder);
			coder.Encode("levelSail", this.levelSail);
			coder.Encode("levelCannon", this.levelCannon);
		}

		public override void OnDecode(Coder2 coder)
		{
			base.OnDecode(coder);
			this.levelSail = coder.DecodeInt("levelSail");
			this.levelCannon = coder.DecodeInt("levelCannon");
		}

		protected override void Start()
		{
			base.Start();
			// Gives each ship a random phase, so invisible ships spread their every-8th-frame
			// updates across different frames.
			this.startFrame = UnityEngine.Random.Range(0, 1000);
			this.modelTransform = this.model.transform;
			this.modelTransform.parent = this._transform;
			this.modelTransform.localPosition = Vector3.zero;
			this.modelTransform.localRotation = Quaternion.identity;
			RenderedListener.Add(this.modelTransform, this, "MainRenderer");
			// Without an assigned mirror, a clone of the model is used; scaling it by -1 in y
			// flips it into a reflection below the waterline.
			if (this.mirrorTransform == null)
			{
				GameObject mirror = (GameObject)UnityEngine.Object.Instantiate(this.model);
				this.mirrorTransform = mirror.transform;
			}
			this.mirrorTransform.parent = this.modelTransform.parent;
			this.mirrorTransform.localPosition = this.modelTransform.localPosition;
			this.mirrorTransform.localScale = Vector3.Scale(this.mirrorTransform.localScale, new Vector3(1f, -1f, 1f));
			this.trail = base.GetComponentInChildren<Trail>();
		}
		
		private void OnBecameVisible()
		{
			this.isVisible = true;
		}
		
		private void OnBecameInvisible()
		{
			this.isVisible = false;
		}
		
		private void Update()
		{
			float deltaTime = Time.deltaTime;
			if (this.fireTime > 0f)
			{
				this.fireTime -= deltaTime;
			}
			else
			{
				this.fireTime = 0f;
			}
			if (this.additionFireTime > 0f)
			{
				this.additionFireTime -= deltaTime;
			}
			else
			{
				this.additionFireTime = 0f;
			}
			// Every third frame, a 5-unit ray forward against islands and targets sets noWay,
			// which makes GetSpeed return 0. A hit closer than 1 unit stops the ship at once, and
			// noWay keeps its value until the next check.
			if (Time.frameCount % 3 == 0)
			{
				this.noWay = false;
				int mask = (1 << World.ISLAND_LAYER) | World.TARGET_MASK;
				RaycastHit raycastHit;
				if (Physics.Raycast(this._transform.position, this._transform.forward, out raycastHit, 5f, mask))
				{
					this.noWay = true;
					if (raycastHit.distance < 1f)
					{
						this.currentSpeed = 0f;
					}
				}
			}
			int agility = 1;
			if (this.controller)
			{
				agility = this.controller.GetSkill(Skills.Agility);
			}
			// Agility defaults to 1 without a controller. With levelSail 4 and agility 5, the rate
			// is 0.7 + 0.1 + 0.1 = 0.9 times the smoothed turn input; the rotation is scaled by
			// Game.realDeltaTime rather than Time.deltaTime.
			float turnRate = (0.7f + (float)this.levelSail * 0.025f + (float)agility * 0.02f) * this.turnCurrentSpeed;
			if (this.isVisible)
			{
				Vector3 step = this._transform.forward * (this.currentSpeed * deltaTime);
				Vector3 position = this._transform.position + step;
				// Height is forced to 0, so the ship stays on the water plane.
				position.y = 0f;
				this._transform.position = position;
				this._transform.RotateAroundLocal(Vector3.up, turnRate * Game.realDeltaTime);
				this.trail.UpdateTrail(Time.deltaTime, this.isVisible);
			}
			else if ((Time.frameCount - this.startFrame) % 8 == 0)
			{
				Vector3 step = this._transform.forward * (this.currentSpeed * deltaTime * 8f);
				Vector3 position = this._transform.position + step;
				position.y = 0f;
				this._transform.position = position;
				this._transform.RotateAroundLocal(Vector3.up, turnRate * Game.realDeltaTime * 8f);
				this.trail.UpdateTrail(Game.realDeltaTime * 8f, this.isVisible);
			}
			if (this.isVisible)
			{
				Quaternion quaternion = Quaternion.AngleAxis(this.currentAngle, Vector3.forward);
				this.modelTransform.localRotation = quaternion;
				if (this.mirrorTransform)
				{
					// For an AngleAxis rotation about forward, negating z gives the opposite roll,
					// which the reflected model needs.
					quaternion.z = -quaternion.z;
					this.mirrorTransform.localRotation = quaternion;
				}
			}
		}
		
		/// <summary>
		/// Runs until replaced. For its first 10 seconds portAccepted stays positive, so
		/// OnPortEnter ignores ports; the target roll is up to 15° in either direction.
		/// </summary>
		private IEnumerator movingAction()
		{
			yield return new WaitForSeconds(0.1f);
			float turnAcc = 0f;
			float angleVelocity = 0f;
			this.portAccepted = 10f;
			for (;;)
			{
				this.portAccepted -= Time.deltaTime;
				this.turnSpeed = Mathf.Max(-1f, Mathf.Min(1f, this.turnSpeed));
				this.turnCurrentSpeed = Mathf.SmoothDamp(this.turnCurrentSpeed, this.turnSpeed, ref turnAcc, 0.3f);
				this.currentSpeed = Mathf.SmoothDamp(this.currentSpeed, this.GetSpeed(), ref this.currentSpeedSpeed, 0.5f);
				float target = this.turnSpeed * 15f;
				this.currentAngle = Mathf.SmoothDamp(this.currentAngle, target, ref angleVelocity, 1f);
				yield return new WaitForEndOfFrame();
			}
		}
		
		/// <summary>
		/// Clears turn input every frame and eases the speed to zero. The bob and the ±5° roll take
		/// their phase from x, so ships at different spots bob out of step.
		/// </summary>
		private IEnumerator stopAction()
		{
			yield return new WaitForSeconds(0.1f);
			float lifeTime = 0f;
			Transform trans = base.transform;
			for (;;)
			{
				currentSpeed = Mathf.SmoothDamp(currentSpeed, 0f, ref currentSpeedSpeed, 1f);
				turnSpeed = 0f;
				turnCurrentSpeed = 0f;
				lifeTime += Time.deltaTime * 0.25f;
				float angle = Time.timeSinceLevelLoad + trans.position.x;
				Vector3 pos = trans.position;
				pos.y = Mathf.Sin(angle) * 0.05f;
				trans.position = pos;
				currentAngle = Mathf.Cos(angle) * 5f;
				yield return null;
			}
		}

		/// <summary>
		/// A ship with life 800, speed 2.4, 6 cannons and damage 25 scores 1 + 1 + 1, which divided
		/// by 3 gives 1.
		/// </summary>
		public float CalculateLevel()
		{
			float level = 0f;
			level += 1f * this.life / 800f;
			level += (this.speed - 1.4f) / 1.0000001f;
			level += (float)this.cannonCount / 6f * (this.cannonDamage / 25f);
			return level / 3f;
		}

		public bool CanFire()
		{
			return this.fireTime <= 0f;
		}
	
		/// <summary>
		/// Range is ball speed times 3.5 seconds. With ballSpeed 4 and levelCannon 2, speed is 4.6
		/// and range is 16.1.
		/// </summary>
		public float GetBallRange()
		{
			return this.GetBallSpeed() * 3.5f;
		}
	
		public float GetBallSpeed()
		{
			return this.ballSpeed + (float)this.levelCannon * 0.3f;
		}
	
		public float GetBallDamage()
		{
			float ballDamage = this.cannonDamage + (float)this.levelCannon;
			if (this.controller)
			{
				int critRate = this.controller.GetSkill(Skills.CritRate);
				// The integer Range gives a value from 0 to 59, so the crit chance is critRate out
				// of 60, for 2.5 times the damage.
				if (UnityEngine.Random.Range(0, 60) < critRate)
				{
					ballDamage *= 2.5f;
				}
			}
			return ballDamage;
		}
	
		public float GetCannonTime()
		{
			return FIRE_TIME - (float)this.levelCannon * 0.1f;
		}
		
		public float GetSpeed()
		{
			if (this.stop || this.noWay)
			{
				return 0f;
			}
			float peaceFactor = 1f;
			if (this.peace)
			{
				peaceFactor = 0.5f;
			}
			int sailing = 1;
			if (this.controller)
			{
				sailing = this.controller.GetSkill(Skills.Sailing);
			}
			// With speed 1, levelSail 4, sailing 2 and peace set: 0.5 × (1 + 0.1 + 0.05) = 0.575,
			// then scaled by World.timeScale.
			return peaceFactor * (this.speed + (float)this.levelSail * 0.025f + (float)sailing * 0.025f) * World.timeScale;
		}
		
		public void Moving()
		{
			base.StopAllCoroutines();
			base.StartCoroutine(this.movingAction());
		}
		
		public void Stop()
		{
			base.StopAllCoroutines();
			base.StartCoroutine(this.stopAction());
		}
		
		public void Fire()
		{
			if (this.fireTime <= 0f)
			{
				// Through the GetFirePoint wrapper, this fires even with no target, at a point to
				// one side.
				this.FireKernel(this.radar.GetFirePoint(this.GetBallRange(), this.GetBallSpeed()));
			}
		}
		
		public bool FireKnippel(Hold hold)
		{
			return this.FireKnippel(this.radar.GetFirePoint(this.GetBallRange(), this.GetBallSpeed()), hold);
		}
		
		public bool FireCarcass(Hold hold)
		{
			return this.FireCarcass(this.radar.GetFirePoint(this.GetBallRange(), this.GetBallSpeed()), hold);
		}
		
		/// <summary>
		/// Runs from 0 just after firing up to 1 when ready. With cannonTime 3.3 and 1.1 seconds
		/// left, it gives 0.667.
		/// </summary>
		public float FireProgress()
		{
			float timeLeft = Mathf.Max(this.fireTime, 0f);
			float cannonTime = this.GetCannonTime();
			return (cannonTime - timeLeft) / cannonTime;
		}
		
		public float AdditionalFireProgress()
		{
			float timeLeft = Mathf.Max(this.additionFireTime, 0f);
			float additionalTime = this.GetCannonTime() * 2f;
			return (additionalTime - timeLeft) / additionalTime;
		}
		
		private float getCannonFault()
		{
			if (this.controller)
			{
				// Radius of the random scatter around the aim point: 1.5 minus 0.05 per accuracy
				// point.
				return 1.5f - (float)this.controller.GetSkill(Skills.Accuracy) * 0.05f;
			}
			return 1.5f;
		}
		
		/// <summary>
		/// Starts the cooldown, then spaces the shots from front to back along the hull, each
		/// landing in a random disc around point. shootCount need not equal cannonCount; special
		/// ammo fires 3.
		/// </summary>
		public bool Fire(Vector3 point, int shootCount, Missile missileSource)
		{
			if (this.fireTime <= 0f)
			{
				this.fireTime = this.GetCannonTime();
				World sharedWorld = World.sharedWorld;
				Vector3 forward = this._transform.forward;
				Vector3 step = forward * this.cannonStep;
				// Offsets start half the battery ahead of the center. With cannonCount 4 and step
				// 0.5, shots leave at +1, +0.5, 0 and -0.5 along forward.
				Vector3 cannonPosition = this._transform.position + this.cannonCenter + step * this.cannonCount * 0.5f;
				for (int i = 0; i < shootCount; i++)
				{
					Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
					insideUnitCircle *= this.getCannonFault();
					Vector3 targetPoint = point + new Vector3(insideUnitCircle.x, 0f, insideUnitCircle.y);
					sharedWorld.Fire(cannonPosition, targetPoint, this.GetBallSpeed(), this.GetBallDamage(), base.gameObject, missileSource);
					cannonPosition -= step;
				}
				if (this.controller)
				{
					this.controller.ShipFired(point);
				}
				SfxQueue.PlayClipAtPoint(this.audioCannon, this._transform.position);
				return true;
			}
			return false;
		}
		
		public bool FireKnippel(Vector3 pos, Hold hold)
		{
			// Needs stock and both cooldowns clear. It sets the doubled cooldown and takes one
			// item before Fire, which then starts fireTime as well.
			if (hold.GetCount(Good.Knippel) > 0 && this.fireTime <= 0f && this.additionFireTime <= 0f)
			{
				this.additionFireTime = this.GetCannonTime() * 2f;
				hold.Dec(Good.Knippel, 1);
				return this.Fire(pos, 3, World.sharedWorld.knippelSource);
			}
			return false;
		}
		
		public bool FireCarcass(Vector3 pos, Hold hold)
		{
			if (hold.GetCount(Good.Carcass) > 0 && this.fireTime <= 0f && this.additionFireTime <= 0f)
			{
				this.additionFireTime = this.GetCannonTime() * 2f;
				hold.Dec(Good.Carcass, 1);
				return this.Fire(pos, 3, World.sharedWorld.carcassSource);
			}
			return false;
		}
		
		public bool FireBomb(Hold hold)
		{
			if (hold.GetCount(Good.Bomb) > 0 && this.fireTime <= 0f && this.additionFireTime <= 0f)
			{
				this.additionFireTime = this.GetCannonTime() * 2f;
				hold.Dec(Good.Bomb, 1);
				// Sets no fireTime. Damage is 20 times one ball-damage roll, which may include a
				// crit.
				World.sharedWorld.ThrowBomb(this._transform, this.GetBallDamage() * 20);
				return true;
			}
			return false;
		}
		
		public void FireKernel(Vector3 pos)
		{
			this.Fire(pos, this.cannonCount, World.sharedWorld.kernelSource);
		}
		
		public override void Angry()
		{
			if (this.peace)
			{
				// Clearing peace before recursing means that group members calling each other back
				// return at once instead of looping. Only ships in this radar's list are reached.
				this.peace = false;
				foreach(Target current in this.radar.targets)
				{
					if (current.group == this.group && current != this)
					{
						current.Angry();
					}
				}
			}
		}
		
		protected override void Hit(Transform trans, float power, GameObject sender)
		{
			// The integer Range gives a roll jolt from -5 to 4 degrees.
			this.currentAngle += UnityEngine.Random.Range(-5, 5);
			World.sharedWorld.ThrowGarbages(trans);
			if (this.controller)
			{
				this.controller.ShipHited();
			}
			if (sender)
			{
				// Whoever fired is resolved to its parent Target, and becomes this ship's target
				// if it belongs to another group.
				Target shooter = GameObjectHelper.GetParentComponent<Target>(sender);
				if (shooter && shooter.group != this.group)
				{
					this.target = shooter;
				}
			}
			base.Hit(trans, power, sender);
		}
	
		protected override void OnCrush()
		{
			base.OnCrush();
			// The sink rotation is taken before the model is detached; the model then becomes a
			// sinking Garbage piece.
			Quaternion rotation = Quaternion.LookRotation(this.modelTransform.forward, this.modelTransform.right * Mathx.RandomSign);
			this.modelTransform.parent = null;
			Garbage garbage = (Garbage)this.modelTransform.gameObject.AddComponent(typeof(Garbage));
			garbage.waterline = 0.5f;
			garbage.Deep(0.1f);
			garbage.rotation = rotation;
		}
		
		public override void OnDisable()
		{
			base.OnDisable();
		}
	
		protected void OnCrateFinded(Crate crate)
		{
			// While damage is above 0, a crate with life is harvested whatever the hold holds;
			// otherwise only while the hold is below capacity.
			if (this.controller != null && this.controller.hold != null)
			{
				if (this.damage > 0f && crate.life > 0f)
				{
					crate.Harvest(this._transform);
				}
				else if (this.controller.hold.GetCount() < this.controller.hold.capacity)
				{
					crate.Harvest(this._transform);
				}
			}
		}
	
		protected void OnPortEnter(Port aport)
		{
			// portAccepted starts at 0, so ports count before movingAction runs, and again 10
			// seconds after it starts.
			if (this.portAccepted <= 0f && this.controller)
			{
				this.controller.SendMessage("ShipPortEnter", aport);
			}
		}
	}
