/*
 * Runs an AI opponent's fighter each frame: it turns the fighter to face the player once the need
 * to turn has lasted half a second, and on a timer launches jump attacks whose length and gap are
 * drawn at random from the fighter's profile. Each attack starts a StopAttack coroutine, and
 * attackCount lets a stale stop leave a newer attack running. DidHit switches to hard-hitting
 * mode, which schedules a follow-up attack after 0.2 seconds and uses the profile's
 * hardAttackTime. HideAll and ShowAll park the fighter below the arena and bring it back, with
 * ShowAll calling Reset to restore animation, physics and health.
 */
using UnityEngine;
using System.Collections;

public class EnemyControllerClass : MonoBehaviour 
{
	public FighterModelClass	fighterModel;
	public HealthClass			healthClass;
	public GameObject 			explosionPoint;
	public bool				isAttacking = false;
	/// <summary>
	/// Time of the last attack start; an attack fires once more than nextAttackIn seconds have
	/// passed since it.
	/// </summary>
	private float				lastExplosionTime = 0;
	private float 				attackDuration = 0;
	private float				nextAttackIn = 0;
	/// <summary>
	/// Incremented on every attack start; StopAttack compares against it to detect that a later
	/// attack has begun.
	/// </summary>
	private int					attackCount = 0;
	private bool				wantsToRotate = false;
	/// <summary>
	/// Time when wantsToRotate was set; the actual turn waits until 0.5 seconds after it.
	/// </summary>
	private float				rotationWantDetected= 0;	
	public bool				isHittingHard = false;
	public GameManagerClass		gameManagerClass;
	private bool				currentAttackHasAlreadyHit = false;
	private PlayerControllerClass 			playerClass;
	public AudioSource[]		sounds;
	
	void Start () 
	{
		// lastExplosionTime starts at 0, so the first attack comes maxAttackTime seconds after
		// level load.
		nextAttackIn = this.fighterModel.profile.maxAttackTime;
		playerClass = AppModel.Instance.gameManager.playerClass;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (AppModel.Instance.isRoundOver || AppModel.Instance.classicFights)
		{
			return;
		}
	
		if (AppModel.Instance.isPaused || !AppModel.Instance.isGameRunning || AppModel.Instance.isGameAdPlaying)
		{
			return;
		}
		
		if (fighterModel.isFrozen)
		{
			return;
		}
		
		// HideAll makes the body kinematic, so a hidden fighter runs no AI.
		if (fighterModel.rigidbody.isKinematic)
		{
			return;
		}
		
		// A yaw near 180 while the player is at smaller x, or near 0 while the player is at larger
		// x, counts as facing the wrong way.
		if (!wantsToRotate)
		{
			if (playerClass.fighterModel.transform.position.x < fighterModel.transform.position.x)
			{
				if (170f < Mathf.Abs(fighterModel.transform.eulerAngles.y) && Mathf.Abs(fighterModel.transform.eulerAngles.y) < 190f)
				{
					wantsToRotate = true;
					rotationWantDetected = Time.timeSinceLevelLoad;
					AppModel.Instance.DebugLog("enemy wants to rotate");
				}
			}
			else
			{
				if (0f <= Mathf.Abs(fighterModel.transform.eulerAngles.y) && Mathf.Abs(fighterModel.transform.eulerAngles.y) < 10f)
				{
					wantsToRotate = true;
					rotationWantDetected = Time.timeSinceLevelLoad;	
					AppModel.Instance.DebugLog("enemy wants to rotate");
				}
			}
		}
		
		// The opposite test drops the wish when the player has crossed sides during the wait;
		// otherwise the fighter turns to yaw 180 if near 0, else to 0.
		if (wantsToRotate && Time.timeSinceLevelLoad-rotationWantDetected > 0.5f)
		{
			if (playerClass.fighterModel.transform.position.x > fighterModel.transform.position.x)
			{
				if (170f < Mathf.Abs(fighterModel.transform.eulerAngles.y) && Mathf.Abs(fighterModel.transform.eulerAngles.y) < 190f)
				{
					wantsToRotate = false;
				}
			}
			else
			{
				if (0f <= Mathf.Abs(fighterModel.transform.eulerAngles.y) && Mathf.Abs(fighterModel.transform.eulerAngles.y) < 10f)
				{
					wantsToRotate = false;
				}
			}
			
			if (wantsToRotate)
			{
				wantsToRotate = false;
				
				if (0f <= Mathf.Abs(fighterModel.transform.eulerAngles.y) && Mathf.Abs(fighterModel.transform.eulerAngles.y) < 10f)
				{	
					fighterModel.transform.rotationTo(0.2f, new Vector3(fighterModel.transform.eulerAngles.x, 180f, fighterModel.transform.eulerAngles.z));
				}
				else
				{
					fighterModel.transform.rotationTo(0.2f, new Vector3(fighterModel.transform.eulerAngles.x, 0f, fighterModel.transform.eulerAngles.z));
				}
				
			}
		}
		
		if (Time.timeSinceLevelLoad - lastExplosionTime > nextAttackIn) 
		{
			// Update
			lastExplosionTime = Time.timeSinceLevelLoad;
			
			fighterModel.PlayJumpSound();
			
			isAttacking = true;
			attackCount++;
			fighterModel.currentAttackHasHit = false;
			// Hard mode lapses when the player was last hit more than 0.4 seconds before this
			// attack.
			if (playerClass.healthClass.lastHitTime+0.4f < Time.timeSinceLevelLoad)
			{
				isHittingHard = false;
			}
			
			if (isHittingHard)
			{
				attackDuration = fighterModel.profile.hardAttackTime/2f;
				nextAttackIn = fighterModel.profile.hardAttackTime;
			}
			else
			{
				// Example with minAttackTime 0.5 and maxAttackTime 1.5: duration falls in 0.5 to
				// 1.4; with duration 0.8 the next attack comes between 0.9 and a random bound from
				// 1.5 to 2.5 seconds.
				attackDuration = UnityEngine.Random.Range((fighterModel.profile.minAttackTime*100), (fighterModel.profile.maxAttackTime*100)-10)/100;
				nextAttackIn = UnityEngine.Random.Range((attackDuration*100)+10, UnityEngine.Random.Range(fighterModel.profile.maxAttackTime*100, fighterModel.profile.maxAttackTime*100+100))/100;
			}
			
			AppModel.Instance.DebugLog("attacking for "+attackDuration+", next attack in "+nextAttackIn+" , hardattack:"+isHittingHard);
			
			fighterModel.gameObject.transform.GetComponent<Animator>().SetInteger("isAttacking", 1);
			
			// The push direction follows the z tilt: tilts from 180 to 360 reverse it, and a tilt
			// truncating to 0 gives a straight-up jump.
			float horizontalDirection = fighterModel.profile.buttonJumpForwardPower;
			
			if (fighterModel.transform.eulerAngles.z > 180f && fighterModel.transform.eulerAngles.z < 360f)
			{
				horizontalDirection *= -1f;
			}
			if ((int)fighterModel.transform.eulerAngles.z == 0)
			{
				horizontalDirection = 0f;
			}
			
			float distanceFeetToGround = this.fighterModel.transform.GetComponent<FighterModelClass>().distanceFromFeetToGround();
			// With the camera more than 4 units above the fighter, the fighter is treated as
			// grounded so the jump still applies.
			if (Camera.main.transform.position.y - fighterModel.transform.position.y > 4f)
			{
				distanceFeetToGround = 0f;
			}
			
			// The jump impulse is applied only within 1.5 times the profile scale of the ground.
			if (distanceFeetToGround < (1.5f*fighterModel.profile.scale))
			{
				fighterModel.transform.rigidbody.AddForce(fighterModel.transform.up * fighterModel.profile.buttonJumpPower-fighterModel.transform.right*horizontalDirection, ForceMode.Impulse);
			}
			
			StartCoroutine(StopAttack(attackDuration));
		}
	}
	
	private IEnumerator StopAttack (float duration) 
	{
		// Captured before waiting so the later comparison sees whether another attack started
		// meanwhile.
		int attack = attackCount;
		yield return new WaitForSeconds(duration);
		
		// A stop finds nothing to do when no attack is running or a later attack has begun. Close
		// to the ground the fighter is lifted 2 units.
		if (isAttacking && attack == attackCount && !AppModel.Instance.isRoundOver)
		{
			isAttacking = false;
			
			fighterModel.gameObject.transform.GetComponent<Animator>().SetInteger("isAttacking", 0);
			if (this.fighterModel.transform.GetComponent<FighterModelClass>().distanceFromFeetToGround() < 1f)
			{
				fighterModel.transform.positionTo(0.2f, new Vector3(fighterModel.transform.position.x, fighterModel.transform.position.y+2f, fighterModel.transform.position.z));
			}
		}
	}
	
	public void DidHit ()
	{
		fighterModel.currentAttackHasHit = true;
		
		// Only the first hit of a non-hard run acts: it ends the current attack and sets the next
		// one 0.2 seconds away, which then uses hardAttackTime.
		if (isHittingHard == false)
		{
			isHittingHard = true;
			StartCoroutine(StopAttack(0));
			lastExplosionTime = Time.timeSinceLevelLoad;
			
			nextAttackIn = 0.2f;
			
			return;
		}
	}
	
	public void PlayRandomSound ()
	{
		if (AppModel.Instance.soundEnabled)
		{
			sounds[UnityEngine.Random.Range(0, sounds.Length)].Play();
		}
	}
	
	public void HideAll ()
	{
		// Children's renderers and colliders are toggled recursively, not the root's; Update stops
		// and the body is frozen 100 units below.
		this.TraverseHierarchy(this.fighterModel.transform, false);
		enabled = false;
		this.fighterModel.transform.rigidbody.isKinematic = true;
		this.fighterModel.transform.position = new Vector3(this.fighterModel.transform.position.x, -100f, this.fighterModel.transform.position.z);
	}
	
	public void ShowAll ()
	{
		enabled = true;
		// Order matters: the body is made non-kinematic before Reset, which clears velocity only
		// for non-kinematic bodies.
		this.fighterModel.transform.position = new Vector3(this.fighterModel.transform.position.x, 0.162f, this.fighterModel.transform.position.z);
		this.fighterModel.transform.rigidbody.isKinematic = false;
		this.Reset();
		this.fighterModel.transform.GetComponent<FighterModelClass>().Startup(AppModel.Instance.gameMode == AppModel.Mode.Epic);
		
		this.TraverseHierarchy(this.fighterModel.transform, true);
		
		// Blue-ish hues from 200 to 260 degrees are shifted down by 180, so 230 becomes 50.
		float hue = ColorHSL.FromColor(this.fighterModel.transform.GetComponent<FighterModelClass>().body.renderer.material.color).h * 360;
		if (hue > 200 && hue < 260)
		{
			this.fighterModel.transform.GetComponent<FighterModelClass>().body.renderer.material.color = AppModel.ColorFromHSV(hue-180, 1f, 1f, 1f);
		}
		
		if (AppModel.Instance.decenterCenterOfMass)
		{
			this.fighterModel.rigidbody.centerOfMass = new Vector3(-0.3f, -2.5f, 0f);
		}
	}
	
	private void TraverseHierarchy (Transform root, bool show)
	{
		foreach (Transform child in root) 
		{
			// Renderer and collider are optional per child and checked before toggling.
			if (child.renderer)
			{
				child.renderer.enabled = show;	
			}
			
			if (child.collider)
			{
				child.collider.enabled = show; 
			}
			
			TraverseHierarchy(child, show);
		}
	}
	
	public void ResetPhysics ()
	{
		// Epic mode uses a softer, longer spring (20, 5) than other modes (30, 3.5).
		if (AppModel.Instance.gameMode == AppModel.Mode.Epic)
		{
			this.fighterModel.springJoint.spring = 20f;
			this.fighterModel.springJoint.maxDistance = 5f;
		}
		else
		{
			this.fighterModel.springJoint.spring = 30f;
			this.fighterModel.springJoint.maxDistance = 3.5f;
		}
	}
	
	public void Reset ()
	{
		fighterModel.transform.GetComponent<Animator>().SetInteger("isAttacking", 0);
		fighterModel.transform.GetComponent<Animator>().SetBool("isLosing", false);
		fighterModel.transform.GetComponent<Animator>().SetBool("isWinning", false);
		
		this.ResetPhysics();
		
		// Epic mode keeps the current position and sets a 13 degree tilt; other modes restore the
		// start pose and reset power to 5 and health to 100.
		if (AppModel.Instance.gameMode == AppModel.Mode.Epic)
		{
			this.fighterModel.transform.eulerAngles = new Vector3(0f, 0f, 13f);
		}
		else
		{
			this.fighterModel.transform.position = this.fighterModel.startPosition;
			this.fighterModel.transform.eulerAngles = this.fighterModel.startRotation;
			
			this.fighterModel.profile.power = 5;
			this.fighterModel.profile.health = 100;
		}
		
		if (!this.fighterModel.transform.rigidbody.isKinematic)
		{
			this.fighterModel.rigidbody.velocity = Vector3.zero;
			this.fighterModel.rigidbody.angularVelocity = Vector3.zero;
		}

		// Health is reset after profile.health is set, so non-Epic rounds start at 100.
		healthClass.ResetHealth(this.fighterModel.profile.health);

		this.fighterModel.BuildBody();
	}
}
