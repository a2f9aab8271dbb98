/*
 * Holds a fighter's stats and limb scales and rolls new ones per level. Awake copies the inspector
 * values into private defaults, which Reset restores and GenerateFighter uses as the base, so both
 * must run after Awake. Generation reseeds Unity's global random generator from the app seed plus
 * the level, so the same level yields the same fighter. Bosses get an extra size factor applied to
 * scale, health and power.
 */
using UnityEngine;

public class FighterProfileClass: MonoBehaviour
{
	public string fighterName;
	public float power;
	public float health;
	public float weight;
	
	public Vector3 lowerArmScale;
	public Vector3 upperArmScale;
	public Vector3 legScale; 
	public Vector3 bodyScale; 
	public float scale = 1;
	
	public float epicJumpPower = 350;
	
	public float buttonJumpPower;
	public float buttonJumpForwardPower;
	public float minAttackTime;
	public float maxAttackTime;
	public float hardAttackTime;
	
	public string[] fighterNamePrefix;
	
	public bool isBoss;
	
	public float iceBallPowerLevel;
	public float deathPowerLevel;
	public float iceBallCooldownReduction = 1;
	public float deathCooldownReduction = 1;
	public float treasureFindsPerHour;
	public float goldPerTreasureDrop;
	public float nextGoldDropCooldown = 60;
	
	private float defaultWeight;
	private float defaultPower;
	private Vector3 defaultLowerArmScale;
	private Vector3 defaultUpperArmScale;
	private Vector3 defaultLegScale;
	private Vector3 defaultBodyScale;
	private float defaultScale;
	private float defaultHealth;
	private float defaultButtonJumpPower;
	private float defaultButtonJumpForwardPower;
	private float defaultMinAttackTime;
	private float defaultMaxAttackTime;
	private float defaultHardAttackTime;
	
	void Awake () {
		defaultWeight = weight;
		defaultPower = power;
		defaultLowerArmScale = lowerArmScale;
		defaultUpperArmScale = upperArmScale;
		defaultLegScale = legScale;
		defaultBodyScale = bodyScale;
		defaultScale = scale;
		defaultHealth = health;
		defaultButtonJumpPower = buttonJumpPower;
		defaultButtonJumpForwardPower = buttonJumpForwardPower;
		defaultMinAttackTime = minAttackTime;
		defaultMaxAttackTime = maxAttackTime;
		defaultHardAttackTime = hardAttackTime;
	}
	

	// Update is called once per frame
	void Update ()
	{	
	}

	
	/// <summary>
	/// Clears the name and restores the Awake values; isBoss, the power levels, the cooldowns and
	/// the treasure fields are left as they are.
	/// </summary>
	public void Reset(){
		fighterName = string.Empty;
		weight = defaultWeight;
		power = defaultPower;
		lowerArmScale = defaultLowerArmScale;
		upperArmScale = defaultUpperArmScale;
		legScale = defaultLegScale;
		bodyScale = defaultBodyScale;
		scale = defaultScale;
		health = defaultHealth;
		buttonJumpPower = defaultButtonJumpPower;
		buttonJumpForwardPower = defaultButtonJumpForwardPower;
		minAttackTime = defaultMinAttackTime;
		maxAttackTime = defaultMaxAttackTime;
		hardAttackTime = defaultHardAttackTime;
	}
	
	public void GenerateFighter(float level,bool shouldBeBoss){
		AppModel.Instance.DebugLog("generate fighter for level " + level);
		isBoss = shouldBeBoss;
		
		UnityEngine.Random.seed = AppModel.Instance.randomSeed + (int)level;
		
		// name
		fighterName = NameGeneratorClass.Generate();
		
		if(isBoss){
			fighterName = "Boss " + fighterName;
		} else {
			// Non-boss names need at least one prefix: Range(0, Length) picks any index, and an
			// empty array makes the lookup throw.
			fighterName = fighterNamePrefix[UnityEngine.Random.Range(0,fighterNamePrefix.Length)] + " " + fighterName;
		}
		
		// weight
		weight = defaultWeight + UnityEngine.Random.Range(1,level);
		
		// power
		power = UnityEngine.Random.Range(AddUpPercentageForLevel(defaultPower,2.1f,(int)level-1,1.1f),AddUpPercentageForLevel(defaultPower,2.1f,(int)level,1.1f));
		
		// models
		lowerArmScale = defaultLowerArmScale + new Vector3(UnityEngine.Random.Range(0,20)/100f,UnityEngine.Random.Range(0,50)/100f,UnityEngine.Random.Range(0,20)/100f);
		// Upper arms reuse the rolled lower-arm scale and add up to 0.19 more in y, so they are
		// never shorter.
		upperArmScale = lowerArmScale + new Vector3(0,UnityEngine.Random.Range(0,20)/100f,0);
		legScale = defaultLegScale + new Vector3(UnityEngine.Random.Range(0,20)/100f,UnityEngine.Random.Range(0,50)/100f,UnityEngine.Random.Range(0,20)/100f);
		bodyScale = defaultBodyScale + new Vector3(UnityEngine.Random.Range(0,30)/100f,0,0);
		scale = defaultScale;
		
		// health
		health = UnityEngine.Random.Range(AddUpPercentageForLevel(defaultHealth,1,(int)level-1,1.1f),AddUpPercentageForLevel(defaultHealth,1,(int)level,1.1f));
		
		// have same for everyone
		buttonJumpPower = defaultButtonJumpPower;
		buttonJumpForwardPower = defaultButtonJumpForwardPower;
		minAttackTime = defaultMinAttackTime;
		maxAttackTime = defaultMaxAttackTime;
		hardAttackTime = defaultHardAttackTime;
		
		if(isBoss){
			// E.g. a factor of 1.6 multiplies scale and health by 1.6 and gives power times 1.2
			// plus 0.8.
			float sizeFactor = UnityEngine.Random.Range(1.5f,2f);
			scale = scale *sizeFactor;
			health = health * sizeFactor;
			power = power * 1.2f + sizeFactor /2;
		}
		
	}
	
	
	/// <summary>
	/// Applies (value + addValue) * factor level times; e.g. base 10, add 2.1, factor 1.1, level 2
	/// gives 13.31 then 16.951. Level 0 or below returns the base, so at level 1 power and health
	/// are drawn between the defaults and one step up.
	/// </summary>
	private float AddUpPercentageForLevel(float baseValue, float addValue, int level, float factor){
		float newValue = baseValue;
		for (int i = 0; i < level; i++) {
			newValue = (newValue+addValue)*factor;
		}
		
		return newValue;
	}
}
