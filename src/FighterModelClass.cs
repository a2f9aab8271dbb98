/*
 * Drives one ragdoll fighter's physics body, hit effects and special attacks. Awake records the
 * start pose and the renderer colours of every descendant, and Start pools one stopped particle
 * instance per blood and bloodless prefab so PlayBloodSpurt can move and replay them. Each frame,
 * Update applies spin torque, shifts the rigidbody centre of mass by foot height and writes a
 * facing direction into the Animator. Hits arrive through OnTriggerEnter (ice balls) or
 * GetHitByLightning and go through ReportDamage into HealthClass. Both kinds of hit also freeze
 * the body and tint it, and a coroutine later restores the constraints and the colours saved in
 * bodyColors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FighterModelClass : MonoBehaviour
{	
	
	public FighterProfileClass profile;
	
	public GameObject myController;
	
	public GameObject[] bloodSpurtPrefabs;
	
	public GameObject[] bloodlessSpurtPrefabs;

	public GameObject iceSpurt;
	
	public AudioClip[] hitAudioClips;

	public GameObject specialAttack1CompagnionPrefab;
	public GameObject specialAttack1IceBallPrefab;

	public GameObject fighterFist;
	public GameObject fighterFoot;
	
	public GameObject body;
	public GameObject lowerArmL;
	public GameObject lowerArmR;
	public GameObject upperArmL;
	public GameObject upperArmR;
	public GameObject lowerLegL;
	public GameObject lowerLegR;
	
	public HipsTriggerClass hips;
	
	public bool isFrozen;
	/// <summary>
	/// Counts Freeze calls; each UnFreeze coroutine carries the count it was started with, so only
	/// the latest one thaws the body.
	/// </summary>
	private int freezeCount = 0;
	
	/// <summary>
	/// Pooled particle instances, one per prefab at the same index, created stopped in Start and
	/// replayed by PlayBloodSpurt.
	/// </summary>
	private GameObject[] bloodSpurts;
	private GameObject[] bloodlessSpurts;
	
	/// <summary>
	/// Colours restored after a freeze, recaptured at the start of a freeze only while not already
	/// frozen; bodyStartColors is captured once in Awake.
	/// </summary>
	public Dictionary<string,Color> bodyColors;
	public Dictionary<string,Color> bodyStartColors;
	
	/// <summary>
	/// Set by StartSpecialAttack2 and destroyed by either stop method; while it exists, a delayed
	/// ice-ball throw is skipped.
	/// </summary>
	private GameObject compagnionEffect;
	private float lastIceballThrowTime;
	private bool isThrowingIceBalls;

	public float timeBetweenIceBalls = 0.5f;

	public GameObject specialAttack2CompagnionPrefab;
	public GameObject specialAttack2LightningPrefab;

	private bool isAttack1Running;
	
	public float dampRotation = 0.9f;
	public float timeBetweenSwings = 0.5f;
	
	private bool isSpinningAroundZ;
	private bool isSpinningAroundY;

	public bool shouldRotate = true;
	
	public Transform centerOfMassTransform;
	/// <summary>
	/// Offset applied, multiplied by profile.scale, when the feet are near the ground in Epic mode.
	/// </summary>
	public Vector3 centerOfMass = new Vector3(-0.3f,-2.5f,0);
	private bool decenteredMass;
	private string groundName = "MeshPiece";
	
	public SpringJoint springJoint;
	
	public Vector3 startPosition;
	public Vector3 startRotation;
	
	public float lastSwingTime;
	
	public bool canRotate;

	public bool currentAttackHasHit = false;

	public AudioClip jumpSound;
	private float lastJumpSound;
	
	public HealthClass healthClass;
	
	static float NormalizeAngle( float angle )
	{
		while ( angle <   0 ) angle += 360;
		while ( angle > 360 ) angle -= 360;
		return angle;
	}
	
	/// <summary>
	/// Runs before any hit or freeze, so the recorded pose and colours are the untouched ones. Both
	/// colour maps are keyed by child object name, and Dictionary.Add throws if two renderer
	/// children share a name.
	/// </summary>
	void Awake () {
		startPosition = transform.position;
		startRotation = transform.eulerAngles;
		
		bodyColors = new Dictionary<string, Color>();
		FillBodyColorDictionary(transform);
		
		bodyStartColors = new Dictionary<string, Color>();
		FillBodyStartColorDictionary(transform);
	}
	
	// Use this for initialization
	void Start ()
	{
		lastSwingTime = Time.timeSinceLevelLoad;
		
		rigidbody.centerOfMass = new Vector3(-0.3f,-2.5f,0);
		
		bloodSpurts = new GameObject[bloodSpurtPrefabs.Length];
		
		AppModel.Instance.DebugLog("bloodspurtprefabs array length: " + bloodSpurtPrefabs.Length);
		
		for (int i=0; i<bloodSpurtPrefabs.Length; i++) {
			bloodSpurts[i] = (GameObject)Instantiate(bloodSpurtPrefabs[i]);
			bloodSpurts[i].GetComponent<ParticleSystem>().Stop();
		}
		
		bloodlessSpurts = new GameObject[bloodlessSpurtPrefabs.Length];
		for (int i=0; i<bloodlessSpurts.Length; i++) {
			bloodlessSpurts[i] = (GameObject)Instantiate(bloodlessSpurtPrefabs[i]);
			bloodlessSpurts[i].GetComponent<ParticleSystem>().Stop();
		}
	}
	
	public void Startup(bool createRandomColor){
		// Create random body color
		if(createRandomColor){
			// Seeding from the app seed plus epic progress gives the same colours for the same
			// progress value.
			UnityEngine.Random.seed = AppModel.Instance.randomSeed + AppModel.Instance.epicProgress;
			CreateRandomBodyColor(transform);
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		if(isSpinningAroundZ){
			rigidbody.AddRelativeTorque(Vector3.back * -50000);
		}
		if(isSpinningAroundY){
			rigidbody.AddRelativeTorque(Vector3.right * 20000);
		}
		
		
		if(AppModel.Instance.decenterCenterOfMass){
			float dist = distanceFromFeetToGround();
			// center off center of mass to Z so you fall
			if(dist<1.2*profile.scale ^ rigidbody.centerOfMass.y <0){
				if(dist<1.2*profile.scale && AppModel.Instance.gameMode == AppModel.Mode.Epic ){
					rigidbody.centerOfMass = centerOfMass * profile.scale;
				} else {
					rigidbody.centerOfMass = Vector3.zero;
				}
			}
		}
		
		// A yaw between 90 and 270 degrees faces the other way and sets direction to -1.
		if(transform.eulerAngles.y > 90){
			
			if(transform.eulerAngles.y < 270){
				GetComponent<Animator>().SetFloat("direction", -1);
			} else {
				GetComponent<Animator>().SetFloat("direction", 1);
			}
		} else {
			GetComponent<Animator>().SetFloat("direction", 1);
		}
	}
	
	/// <summary>
	/// Only ice balls from the other side count, since ThrowIceBall tags each ball with its
	/// thrower's tag.
	/// </summary>
	public void OnTriggerEnter(Collider obj){
		if(obj.name == "Iceball" && obj.tag != transform.tag){
			Instantiate(iceSpurt,obj.transform.position,Quaternion.identity);
			
			ReportDamage("iceball",obj.GetComponent<IceBallClass>().iceBallDamage,obj.transform);
			
			string comboHit = string.Empty;
			// A damage value that differs from the player's own ice-ball power level is labelled
			// as a combo hit.
			if(AppModel.Instance.gameManager.playerClass.fighterModel.profile.iceBallPowerLevel != obj.GetComponent<IceBallClass>().iceBallDamage){
				comboHit = "COMBO-HIT ";
			}
			
			StartCoroutine(AppModel.Instance.gameManager.Shake(1));
			
			AppModel.Instance.bonusManager.CreateBonus(comboHit + "-" + AppModel.Instance.CreateFormattedStringFrom(obj.GetComponent<IceBallClass>().iceBallDamage),obj.transform, healthClass.fighterStatus.transform, Color.white);
			Destroy(obj.gameObject,0.1f);
			Freeze(true);
		}
	}
	
	public void OnCollisionEnter(Collision col){
		canRotate = true;
		if(AppModel.Instance.isRoundOver){
			return; // when round is over don't react to collision
		}
		
		// Layer 8 is treated as ground here and in distanceFromFeetToGround; a z angle within 20
		// degrees of 0 or 360 means the body is near upright.
		if (AppModel.Instance.gameMode == AppModel.Mode.Epic 
			&& AppModel.Instance.isWalking
			&& col.gameObject.layer == 8 // ground
			&& (transform.eulerAngles.z < 20 || transform.eulerAngles.z>340) )
		{
			// when walking and vertical -> add torque so you can't win by shaking
			AppModel.Instance.DebugLog("AddWalkingTorque");
			rigidbody.AddRelativeTorque(new Vector3(0,0,2000));
			return;
		}
	}
	
	
	public void DidHit(){
		myController.SendMessage("DidHit");
	}
	
	
	/// <summary>
	/// Clears canRotate, shows the damage label, then applies the damage; e.g. 25 damage with
	/// profile.health 200 logs 12.5 percent.
	/// </summary>
	public void ReportDamage(string hitname, float damage, Transform damageTransform){
		canRotate =false;
		
		AppModel.Instance.bonusManager.CreateBonus("-" + AppModel.Instance.CreateFormattedStringFrom(damage), damageTransform, healthClass.fighterStatus.transform,healthClass.fighterStatus.color);
		
		healthClass.ApplyDamage(damage);
		
		float percentageDamage = damage/profile.health *100;
		AppModel.Instance.DebugLog(transform.name + " got hit with " + hitname + " for percentage of health: " + percentageDamage);
		
	}
	
	
	public void StartSpecialAttack1(float after, float damage){
		isAttack1Running = true;
		StartCoroutine(StartSpecialAttack1After(after,damage));
		
	}
	
	/// <summary>
	/// Waits, then throws one ice ball unless a companion effect is active; the throw time is
	/// recorded only when a ball is thrown.
	/// </summary>
	IEnumerator StartSpecialAttack1After(float waitTime, float damage) {
		AppModel.Instance.DebugLog("start special attack after " + waitTime);
		yield return new WaitForSeconds(waitTime);
		
		// do nothing if compagnion effect is running
		if(compagnionEffect){
			yield break;
		}
		
		ThrowIceBall(damage);
		lastIceballThrowTime = Time.timeSinceLevelLoad;
	}

	
	public void ThrowIceBall(float damage){
		// The ball spawns at the fist and is pushed along -transform.right; its name and tag are
		// what OnTriggerEnter checks.
		GameObject iceBall = (GameObject) Instantiate(specialAttack1IceBallPrefab,fighterFist.transform.position,Quaternion.identity);
		iceBall.GetComponent<IceBallClass>().iceBallDamage = damage;
		iceBall.name = "Iceball";
		iceBall.tag = transform.tag;
		iceBall.rigidbody.AddForce(transform.right *-500);
		
		if(AppModel.Instance.soundEnabled){
			iceBall.audio.Play();
		}
	}
	
	public void StopSpecialAttack1(){
		isAttack1Running = false;
		Destroy(compagnionEffect);
	}
	
	
	public void StartSpecialAttack2(){
		// The effect is parented to the fighter so it follows the body until a stop method
		// destroys it.
		compagnionEffect = (GameObject)Instantiate(specialAttack2CompagnionPrefab,transform.position,Quaternion.identity);
		compagnionEffect.transform.parent = transform;
		
		ThrowLightning();
	}
	
	public void ThrowLightning(){
		myController.SendMessage("LightOpponent");
	}
	
	public void GetHitByLightning(){
		// The lightning takes this fighter's tag and position, then a dark freeze follows, which
		// deals the death-stroke damage after one second.
		GameObject lightning = (GameObject)Instantiate(specialAttack2LightningPrefab,transform.position,Quaternion.identity);
		lightning.name = "Lightning";
		lightning.tag = transform.tag;
		if(AppModel.Instance.soundEnabled){
			lightning.audio.Play();
		}
		
		StartCoroutine(AppModel.Instance.gameManager.Shake(2));
		
		Freeze(false);
	}
	
	public void StopSpecialAttack2(){
		Destroy(compagnionEffect);
	}
	
	
	
	public void StartSpecialAttack3(){
		// Locks every axis except X movement and Y rotation, and removes angular drag so the spin
		// is not damped.
		transform.eulerAngles = startRotation;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		isSpinningAroundY = true;
		
		rigidbody.angularDrag = 0;
		rigidbody.AddForce(transform.forward * -5000);
		rigidbody.maxAngularVelocity = 100;
		rigidbody.angularVelocity = Vector3.right * 5;
		
		
	}
	
	public void StopSpecialAttack3(){
		isSpinningAroundY = false;
		
		transform.eulerAngles = startRotation;
		rigidbody.angularDrag = 1;
		rigidbody.maxAngularVelocity = 10;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	public void Freeze(bool ice){
		
		// Colours are captured only when not already frozen, so a second freeze does not save the
		// white or black tint as the colours to restore.
		if(!isFrozen){
			bodyColors.Clear();
			FillBodyColorDictionary(transform);
		}
		
		isFrozen = true;
		
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		if(ice){
			TraverseAndFreeze(transform, Color.white);
		} else {
			TraverseAndFreeze(transform, Color.black);
		}
		StartCoroutine(UnFreeze(ice, ++freezeCount));
	}
	
	/// <summary>
	/// Tints every descendant renderer; the root's own renderer is not visited.
	/// </summary>
	void TraverseAndFreeze(Transform root, Color color)
	{
		foreach(Transform child in root)
		{
			if(child.renderer)
				child.renderer.material.color = color;

			TraverseAndFreeze(child,color);
		}
	}
	
	
	/// <summary>
	/// Ice thaws after 5 seconds. A dark freeze waits 1 second and then deals health times (69 +
	/// the player's deathPowerLevel) / 100, e.g. 74 from health 100 and level 5. The damage is
	/// dealt even when a later freeze keeps the body frozen.
	/// </summary>
	IEnumerator UnFreeze(bool ice, int freeze) {
		if(ice){
			yield return new WaitForSeconds(5);
		} else {
			yield return new WaitForSeconds(1);
			
			// if dark unfreeze and take huge damage
			ReportDamage("DeathStroke",(profile.health*(69+AppModel.Instance.gameManager.playerClass.fighterModel.profile.deathPowerLevel)/100),transform);
		}
		
		// A later freeze keeps the body frozen until its own time is up.
		if (freeze != freezeCount) yield break;
		
		isFrozen = false;
		
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		ReAssignColorsToBody(transform);
	}
	
	/// <summary>
	/// Gives each descendant with a BodyPartsColoringClass one random hue from the integers 0 to
	/// 255; Startup seeds the generator first, so the result repeats.
	/// </summary>
	public void CreateRandomBodyColor(Transform root)
	{
		
		foreach(Transform child in root)
		{
			BodyPartsColoringClass bodyPartsColoringClass = child.GetComponent<BodyPartsColoringClass>();
			if(bodyPartsColoringClass){
				bodyPartsColoringClass.ColorAllPartsWith(AppModel.ColorFromHSV(UnityEngine.Random.Range(0,256),1,1,1));
			}
			CreateRandomBodyColor(child);
		}
	}
	
	public void FillBodyColorDictionary(Transform root)
	{	
		foreach(Transform child in root)
		{
			if(child.renderer){
				bodyColors.Add(child.name,child.renderer.material.color);
			}
			
			FillBodyColorDictionary(child);
		}
	}
	
	public void FillBodyStartColorDictionary(Transform root)
	{	
		foreach(Transform child in root)
		{
			if(child.renderer){
				bodyStartColors.Add(child.name,child.renderer.material.color);
			}
			
			FillBodyStartColorDictionary(child);
		}
	}
	
	/// <summary>
	/// Children whose names are not in bodyColors keep their current colour;
	/// ReAssignStartColorsToBody does the same with the colours captured in Awake.
	/// </summary>
	public void ReAssignColorsToBody(Transform root)
	{
		foreach(Transform child in root){
			if(child.renderer){
				Color color = Color.black;
				if(bodyColors.TryGetValue(child.name, out color)){
					child.renderer.material.color = color;
				}
			}
			
			ReAssignColorsToBody(child);
		}
	}
	
	public void ReAssignStartColorsToBody(Transform root)
	{
		foreach(Transform child in root){
			if(child.renderer){
				Color color = Color.black;
				if(bodyStartColors.TryGetValue(child.name, out color)){
					child.renderer.material.color = color;
				}
			}
			
			ReAssignStartColorsToBody(child);
		}
	}
	
	
	public void BuildBody(){
		
		lowerArmL.transform.localScale = profile.lowerArmScale;
		// Each limb's local y becomes a fixed offset minus half its y scale, e.g. a lower-arm y
		// scale of 0.6 gives -0.11 - 0.3 = -0.41; legs use -0.6 as the offset.
		lowerArmL.transform.localPosition = new Vector3(lowerArmL.transform.localPosition.x,-0.11f - profile.lowerArmScale.y / 2,lowerArmL.transform.localPosition.z);
		
		lowerArmR.transform.localScale = profile.lowerArmScale;
		lowerArmR.transform.localPosition = new Vector3(lowerArmR.transform.localPosition.x,-0.11f - profile.lowerArmScale.y / 2,lowerArmR.transform.localPosition.z);
		
		upperArmL.transform.localScale = profile.upperArmScale;
		upperArmL.transform.localPosition = new Vector3(upperArmL.transform.localPosition.x,-0.11f - profile.upperArmScale.y / 2,upperArmL.transform.localPosition.z);
		
		upperArmR.transform.localScale = profile.upperArmScale;
		upperArmR.transform.localPosition = new Vector3(upperArmR.transform.localPosition.x,-0.11f - profile.upperArmScale.y / 2,upperArmR.transform.localPosition.z);
		
		lowerLegL.transform.localScale = profile.legScale;
		lowerLegL.transform.localPosition = new Vector3(lowerLegL.transform.localPosition.x,-0.6f - profile.legScale.y / 2,lowerLegL.transform.localPosition.z);
		
		lowerLegR.transform.localScale = profile.legScale;
		lowerLegR.transform.localPosition = new Vector3(lowerLegR.transform.localPosition.x,-0.6f - profile.legScale.y / 2,lowerLegR.transform.localPosition.z);
				
		
		body.transform.localScale = profile.bodyScale;
		// The whole fighter is scaled uniformly by profile.scale, which Update also uses for its
		// ground threshold.
		transform.localScale = new Vector3(profile.scale,profile.scale,profile.scale);
	}

	public float distanceFromFeetToGround(){
		RaycastHit hit;
		int mask = 1 << 8; // layer ground
		// Casts straight down from 10 above the main camera's height at the foot's x and z, up to
		// 30 units, against layer 8 only.
		if(Physics.Raycast(new Vector3(fighterFoot.transform.position.x,Camera.main.transform.position.y + 10, fighterFoot.transform.position.z), -Vector3.up, out hit,30,mask)){
			// Start height minus hit distance is the ground height, so this is the foot's height
			// above the ground; e.g. start 15, distance 14 and foot 1.8 give 0.8.
			return hit.distance - (Camera.main.transform.position.y+10) + fighterFoot.transform.position.y;
		} else {
			// 1000 means no ground below, which Update treats as off the ground.
			return 1000;
		}
	}
	
	public void PlayJumpSound(){
		// Plays at most once per 0.05 seconds, at half the effect volume.
		if(AppModel.Instance.soundEnabled && lastJumpSound + 0.05f < Time.timeSinceLevelLoad) {
			// avoid spamming
			lastJumpSound = Time.timeSinceLevelLoad;
			audio.PlayOneShot(jumpSound,AppModel.Instance.soundModel.effectVolume*0.5f);
		}
	}
	
	/// <summary>
	/// index selects the pooled spurt and the hit clip, so it must be valid in whichever spurt
	/// array is used and in hitAudioClips.
	/// </summary>
	public void PlayBloodSpurt(int index,Vector3 position){
		if(AppModel.Instance.bloodEnabled){
			bloodSpurts[index].transform.position = position;
			bloodSpurts[index].GetComponent<ParticleSystem>().Play();
		} else {
			bloodlessSpurts[index].transform.position = position;
			bloodlessSpurts[index].GetComponent<ParticleSystem>().Play();
		}
		
		if(AppModel.Instance.soundEnabled){
			audio.PlayOneShot(hitAudioClips[index],AppModel.Instance.soundModel.effectVolume*1f);
		}
	}
}
