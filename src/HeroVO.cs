using UnityEngine;

/// <summary>
/// 英雄信息
/// </summary>
public class HeroVO {
	/// <summary>
	/// 英雄ID
	/// </summary>
	private int heroID;
	
	/// <summary>
	/// 英雄种族
	/// </summary>
	private int heroType;
	
	/// <summary>
	/// 名称
	/// </summary>
	private string name;
	
	/// <summary>
	/// 图片
	/// </summary>
	private string image;
	
	/// <summary>
	/// 描述
	/// </summary>
	private string detail;
	// -------------所有等级下降的-------------------
	/// <summary>
	/// 生命值
	/// </summary>
	private int lifeBase;
	/// <summary>
	/// 生命系数
	/// </summary>
	private int lifeFactor;
	/// <summary>
	/// 生命系数生效等级
	/// </summary>
	private int lifeFactorLevel;
	///<summary>
	///攻击伤害值最小值
	/// </summary>
	private int attackRangeMin;
	/// <summary>
	/// 攻击伤害值最大值
	/// </summary>
	private int attackRangeMax;
	/// <summary>
	/// 攻击系数
	/// </summary>
	private int attackFactor;
	/// <summary>
	/// 攻击系数生效等级
	/// </summary>
	private int attackFactorLevel;
	/// <summary>
	/// 暴击比率
	/// </summary>
	private float critRate;
	/// <summary>
	/// 暴击系数
	/// </summary>
	private float critAmt;
	/// <summary>
	/// 暴击疲劳系数
	/// </summary>
	private float critFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int critFactorLevel;
	/// <summary>
	/// 暴击则全屏攻击
	/// </summary>
	private bool critAll;
	/// <summary>
	/// 吸血比率
	/// </summary>
	private float vampireAmt;
	/// <summary>
	/// 吸血系数
	/// </summary>
	private float vampireFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int vampireFactorLevel;
	/// <summary>
	/// 对全屏怪兽吸血
	/// </summary>
	private bool vampireAll;
	/// <summary>
	/// 溅射比率
	/// </summary>
	private float sputteringAmt;
	/// <summary>
	/// 溅射系数
	/// </summary>
	private float sputteringFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int sputteringFactorLevel;
	/// <summary>
	/// 是否对全屏怪兽溅射伤害
	/// </summary>
	private bool sputteringAll;
	/// <summary>
	/// 躲避比率
	/// </summary>
	private float dodgeRate;
	/// <summary>
	/// 躲避系数
	/// </summary>
	private float dodgeAmt;
	/// <summary>
	/// 躲避疲劳系数
	/// </summary>
	private float dodgeFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int dodgeFactorLevel;
	/// <summary>
	/// 是否对全屏怪兽有效
	/// </summary>
	private bool dodgeAll;
	/// <summary>
	/// 叠加攻击
	/// </summary>
	private int attackSuperimposedAmt;
	/// <summary>
	/// 攻击叠加系数
	/// </summary>
	private int attackSuperimposedFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int attackSuperimposedFactorLevel;
	/// <summary>
	/// 撒花的数量
	/// </summary>
	private float healAmt;
	/// <summary>
	/// 多响应糖果的系数
	/// </summary>
	private float healFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int healFactorLevel;
	/// <summary>
	/// 撒花影响到全部的怪兽
	/// </summary>
	private bool healAll;
	/// <summary>
	/// 全体特殊攻击伤害增加值
	/// </summary>
	private int attackPlusAmt;
	/// <summary>
	/// 增长系数
	/// </summary>
	private int attackPlusFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int attackPlusFactorLevel;
	/// <summary>
	/// 防御百分比
	/// </summary>
	private float protectionPercent;
	/// <summary>
	/// 防御增长系数
	/// </summary>
	private float protectionFactor;
	/// <summary>
	/// 该技能生效等级
	/// </summary>
	private int protectionFactorLevel;
	/// <summary>
	/// 防御是否针对全屏有效
	/// </summary>
	private bool protectionAll;
	
	/// <summary>
	/// All stats start at zero, false or null, and only the property setters fill them in. Each
	/// Get…(level) method grows a base value linearly once the level reaches that stat's
	/// FactorLevel.
	/// </summary>
	public HeroVO(){
	}

  /// <summary>
	/// 英雄ID
	/// </summary>
  public int HeroID {
    get { return heroID; }
    set { heroID = value; }
  }

  /// <summary>
	/// 英雄种族
	/// </summary>
  public int HeroType {
    get { return heroType; }
    set { heroType = value; }
  }

  /// <summary>
	/// 名称
	/// </summary>
  public string Name {
    get { return name; }
    set { name = value; }
  }

  /// <summary>
	/// 图片
	/// </summary>
  public string Image {
    get { return image; }
    set { image = value; }
  }

  /// <summary>
	/// 描述
	/// </summary>
  public string Detail {
    get { return detail; }
    set { detail = value; }
  }

  /// <summary>
	/// 生命值
	/// </summary>
  public int LifeBase {
    get { return lifeBase; }
    set { lifeBase = value; }
  }
  
  /// <summary>
  /// Linear growth from lifeFactorLevel, then scaled by 1.5 at every level. Example: base 100,
  /// factor 10, factor level 3, level 5 gives 100 + 2*10 = 120, returned as 180.
  /// </summary>
  public int GetLifeCount(int level) {
  	int result;
  	if(level >= lifeFactorLevel) {
  		result = lifeBase + (level - lifeFactorLevel) * lifeFactor;
  	}else {
  		result = lifeBase;
  	}
  	
  	// The cast truncates toward zero, so an odd total loses the half: 101 * 1.5 = 151.5 returns
  	// 151.
  	result = (int)(result * 1.5f);
  	return result;
  }
  
  public string GetSpecialSkillDesc(int level) {
	  return "No";
  }

  public string GetHeroTip(int level) {
	  return "No";
  }

  /// <summary>
	/// 生命系数
	/// </summary>
  public int LifeFactor {
    get { return lifeFactor; }
    set { lifeFactor = value; }
  }
  
    /// <summary>
	/// 生命系数生效等级
	/// </summary>
  public int LifeFactorLevel {
    get { return lifeFactorLevel; }
    set { lifeFactorLevel = value; }
  }
  
  ///<summary>
  ///攻击伤害值最小值
  /// </summary>
  public int AttackRangeMin {
  	get { return attackRangeMin; }
  	set { attackRangeMin = value; }
  }
  
  /// <summary>
  /// At attackFactorLevel itself the added term is zero, so growth shows from the next level on.
  /// GetAttackMax uses the same factor, so the min-max spread stays constant across levels.
  /// </summary>
  public int GetAttackMin(int level) {
  	if(level >= attackFactorLevel) {
  		return attackRangeMin + (level - attackFactorLevel) * attackFactor;
  	}
  	
  	return attackRangeMin;
  }
  
  public int GetAttackMax(int level) {
  	if(level >= attackFactorLevel) {
  		return attackRangeMax + (level - attackFactorLevel) * attackFactor;
  	}
  	
  	return attackRangeMax;
  }
  
  /// <summary>
  /// Rolls from the base range and adds the level bonus afterwards. The result always lies between
  /// GetAttackMin(level) and GetAttackMax(level).
  /// </summary>
  public int GetAttackDamage(int level) {
  	int min = this.attackRangeMin;
  	int max = this.attackRangeMax;
  	
  	// Unity's integer Random.Range excludes its upper bound, so the +1 lets max itself be rolled.
  	// Example: min 10, max 20, factor 3, two levels past the factor level gives 16 to 26.
  	int result = Random.Range(min, max + 1);
  	
  	int damage;
  	if(level >= attackFactorLevel) {
  		damage = result + (level - attackFactorLevel) * attackFactor;
  	}else{
  		damage = result;
  	}
  	
  	return damage;
  }  
  	
  	/// <summary>
	/// 攻击伤害值最大值
	/// </summary>
  public int AttackRangeMax {
  	get { return attackRangeMax; }
  	set { attackRangeMax = value; }
  }
  
  /// <summary>
	/// 攻击系数
	/// </summary>
  public int AttackFactor {
    get { return attackFactor; }
    set { attackFactor = value; }
  }
  
  /// <summary>
	/// 攻击系数生效等级
	/// </summary>
  public int AttackFactorLevel {
    get { return attackFactorLevel; }
    set { attackFactorLevel = value; }
  }
  /// <summary>
	/// 暴击比率
	/// </summary>
  public float CritRate {
    get { return critRate; }
    set { critRate = value; }
  }

  /// <summary>
  /// Returns a damage multiplier, where 1.0 means no critical hit. Both gates check the base
  /// fields, so a critRate of 0 never crits whatever the level growth would add.
  /// </summary>
  public float GetCriticalAmt(int level) {
  	if(critRate <= 0) return 1.0f;
  	if(critAmt < 1) return 1.0f;
  	
  	// ran is 0 to 999. A rate of 0.25 gives a threshold of 250.
  	int ran = Random.Range(0,1000);
  	float critR = GetCriticalRate(level);
  	float threshold = critR * 1000.0f;
  	if(ran <= threshold) {
  		return this.critAmt;
  	}
  	return 1.0f;
  }
  
  /// <summary>
  /// Not clamped, so a large factor or level can push the rate past 1. Example: rate 0.1, factor
  /// 0.02, five levels past the factor level gives 0.2.
  /// </summary>
  public float GetCriticalRate(int level) {
  	float result;
  	if(level <= critFactorLevel) {
  		result = critRate;
  	}else {
  		result = critRate + (level - critFactorLevel) * critFactor;
  	}
  	
  	return result;
  }
  
  /// <summary>
	/// 暴击系数
	/// </summary>
  public float CritAmt{
    get { return critAmt; }
    set { critAmt = value; }
  }

  /// <summary>
	/// 暴击疲劳系数
	/// </summary>
  public float CritFactor {
    get { return critFactor; }
    set { critFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int CritFactorLevel {
    get { return critFactorLevel; }
    set { critFactorLevel = value; }
  }

  /// <summary>
	/// 暴击则全屏攻击
	/// </summary>
  public bool CritAll {
    get { return critAll; }
    set { critAll = value; }
  }
  
  /// <summary>
	/// 吸血比率
	/// </summary>
  public float VampireAmt {
    get { return vampireAmt; }
    set { vampireAmt = value; }
  }
  
  /// <summary>
  /// Linear in level and not clamped. At or below vampireFactorLevel the base value is returned
  /// unchanged.
  /// </summary>
  public float GetVampireAmt(int level) {
  	float result;
  	if(level <= vampireFactorLevel) {
  		result = vampireAmt;
  	}else {
  		result = vampireAmt + (level - vampireFactorLevel) * vampireFactor;
  	}
  	
  	return result;
  }

  /// <summary>
	/// 吸血系数
	/// </summary>
  public float VampireFactor {
    get { return vampireFactor; }
    set { vampireFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int VampireFactorLevel {
    get { return vampireFactorLevel; }
    set { vampireFactorLevel = value; }
  }

  /// <summary>
	/// 对全屏怪兽吸血
	/// </summary>
  public bool VampireAll {
    get { return vampireAll; }
    set { vampireAll = value; }
  }
  
  /// <summary>
	/// 溅射比率
	/// </summary>
  public float SputteringAmt {
    get { return sputteringAmt; }
    set { sputteringAmt = value; }
  }
  
  /// <summary>
  /// The 0 and 1 bounds test only the base sputteringAmt. A base of 0 or less returns 0 and a base
  /// of 1 or more returns exactly 1 at every level. Between those, the level growth is added
  /// without a cap: 0.2 + 3*0.1 = 0.5.
  /// </summary>
  public float GetSputteringAmt(int level) {
  	if(SputteringAmt <= 0) return 0;
  	if(SputteringAmt >= 1) return 1.0f;
  	
  	if(level >= sputteringFactorLevel) {
  		return sputteringAmt + (level - sputteringFactorLevel) * sputteringFactor;
  	}
  	
  	return sputteringAmt;
  }

  /// <summary>
	/// 溅射系数
	/// </summary>
  public float SputteringFactor {
    get { return sputteringFactor; }
    set { sputteringFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int SputteringFactorLevel {
    get { return sputteringFactorLevel; }
    set { sputteringFactorLevel = value; }
  }

  /// <summary>
	/// 是否对全屏怪兽溅射伤害
	/// </summary>
  public bool SputteringAll {
    get { return sputteringAll; }
    set { sputteringAll = value; }
  }
  
  /// <summary>
	/// 躲避比率
	/// </summary>
  public float DodgeRate {
    get { return dodgeRate; }
    set { dodgeRate = value; }
  }

  /// <summary>
	/// 躲避系数
	/// </summary>
  public float DodgeAmt {
    get { return dodgeAmt; }
    set { dodgeAmt = value; }
  }
  
  /// <summary>
  /// ran is 0 to 999 and the test is strict, so a rate of 0.3 dodges on 300 of 1000 values. A rate
  /// of 0 never dodges and a rate of 1 or more always does.
  /// </summary>
  public bool Dodge(int level) {
  	float dodgR = GetDodgeAmt(level);
  	int ran = Random.Range(0, 1000);
  	if (ran < dodgR * 1000) {
  		return true;
  	}
  	
  	return false;
  }
  
  /// <summary>
  /// The probability is built from dodgeRate and dodgeFactor. DodgeAmt plays no part in it.
  /// </summary>
  public float GetDodgeAmt(int level) {
  	float result;
  	if(level <= dodgeFactorLevel) {
  		result = dodgeRate;
  	}else{
  		result = dodgeRate + (level - dodgeFactorLevel) * dodgeFactor;
  	}
  	return result;
  }

  /// <summary>
	/// 躲避疲劳系数
	/// </summary>
  public float DodgeFactor {
    get { return dodgeFactor; }
    set { dodgeFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int DodgeFactorLevel {
    get { return dodgeFactorLevel; }
    set { dodgeFactorLevel = value; }
  }

  /// <summary>
	/// 是否对全屏怪兽有效
	/// </summary>
  public bool DodgeAll {
    get { return dodgeAll; }
    set { dodgeAll = value; }
  }

  /// <summary>
	/// 叠加攻击
	/// </summary>
  public int AttackSuperimposedAmt {
    get { return attackSuperimposedAmt; }
    set { attackSuperimposedAmt = value; }
  }
  
  public int GetAttackSuperimposedAmt(int level) {
  	int result;
  	if(level >= attackSuperimposedFactorLevel) {
  		result = attackSuperimposedAmt + (level - attackSuperimposedFactorLevel) * attackSuperimposedFactor;
  	}else {
  		result = attackSuperimposedAmt;
  	}
  	
  	return result;
  }

  /// <summary>
	/// 攻击叠加系数
	/// </summary>
  public int AttackSuperimposedFactor {
    get { return attackSuperimposedFactor; }
    set { attackSuperimposedFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int AttackSuperimposedFactorLevel {
    get { return attackSuperimposedFactorLevel; }
    set { attackSuperimposedFactorLevel = value; }
  }
  

  /// <summary>
	/// 撒花的数量
	/// </summary>
  public float HealAmt {
    get { return healAmt; }
    set { healAmt = value; }
  }
  
  /// <summary>
  /// Summed in float, then truncated toward zero: 2.5 + 1*0.7 = 3.2 returns 3.
  /// </summary>
  public int GetHealAmt(int level) {
  	if(level >= healFactorLevel) {
  		return (int)(healAmt + (level - healFactorLevel) * healFactor);
  	}
  	
  	return (int)healAmt;
  }

  /// <summary>
	/// 多响应糖果的系数
	/// </summary>
  public float HealFactor {
    get { return healFactor; }
    set { healFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int HealFactorLevel {
    get { return healFactorLevel; }
    set { healFactorLevel = value; }
  }

  /// <summary>
	/// 撒花影响到全部的怪兽
	/// </summary>
  public bool HealAll {
    get { return healAll; }
    set { healAll = value; }
  }
  
  /// <summary>
	/// 全体特殊攻击伤害增加值
	/// </summary>
  public int AttackPlusAmt {
    get { return attackPlusAmt; }
    set { attackPlusAmt = value; }
  }
  
  public int GetAttackPlusAmt(int level) {
  	if(level >= attackPlusFactorLevel) {
  		return attackPlusAmt + (level - attackPlusFactorLevel) * attackPlusFactor;
  	}
  	
  	return attackPlusAmt;
  }

  /// <summary>
	/// 增长系数
	/// </summary>
  public int AttackPlusFactor {
    get { return attackPlusFactor; }
    set { attackPlusFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int AttackPlusFactorLevel {
    get { return attackPlusFactorLevel; }
    set { attackPlusFactorLevel = value; }
  }

  /// <summary>
	/// 防御百分比
	/// </summary>
  public float ProtectionPercent {
    get { return protectionPercent; }
    set { protectionPercent = value; }
  }

  /// <summary>
	/// 防御增长系数
	/// </summary>
  public float ProtectionFactor{
    get { return protectionFactor; }
    set { protectionFactor = value; }
  }

  /// <summary>
	/// 该技能生效等级
	/// </summary>
  public int ProtectionFactorLevel {
    get { return protectionFactorLevel; }
    set { protectionFactorLevel = value; }
  }
  
  /// <summary>
  /// Reads the ProtectionFactor property, which returns the same field, so the result matches the
  /// other level formulas.
  /// </summary>
  public float GetProtectionAmt(int level) {
  	if(level >= protectionFactorLevel) {
  		return protectionPercent + (level - protectionFactorLevel) * ProtectionFactor;
  	}
  	
  	return protectionPercent;
  }
  
  /// <summary>
	/// 防御是否针对全屏有效
	/// </summary>
  public bool ProtectionAll {
    get { return protectionAll; }
    set { protectionAll = value; }
  }
}
