/*
 * Tracks the character's skill points and attribute upgrades, keeps them in CharPrefs, and draws
 * the skills screen. Start moves old per-stat modifier floats into the attributes, loads the saved
 * point counts, activates the two NumberExperiment prices and fills the labels. Each *LevelUp
 * method spends one skill point on one attribute, redraws through CollectStats and saves. Each
 * *Purchase method first stores its matching LevelUp in purchaseSkillAction and then calls
 * PurchaseSkill, which pays diamonds, grants a point and runs that stored action to spend it at
 * once.
 */
using UnityEngine;
using System;
using Blocksters.Logger;

public class StatsCollector : MonoBehaviour
{
	public GameObject skillsCamera;
	
	public PlayerHealth			health;
	public CharacterAttributeList		attributes;
	public Experience			experience;

	public DayTimeManager		time;
	
	public InvEquipment		equipment;
	public TalentRoot			talents;

	public UILabel			healthStats;
	public UILabel			manaStats;
	public UILabel			flySpeedStats;
	public UILabel			swordAttackStats;
	public UILabel			magicAttackStats;
	public UILabel			bowAttackStats;
	public UILabel			digSpeedStats;
	public UILabel			lootStats;
	public UILabel			walkStats;
	public UILabel			bowStats;
	public UILabel			gunStats;
	public UILabel			breathStats;
	public UILabel 		resetStats;
	public UIButton 		resetButton;

	public NumberExperiment	skillPointCost;
	public NumberExperiment	skillPointResetCost;
	

	/// <summary>
	/// Used as the fallback when no "Skill Points" value is saved yet; it matches the base of 5 in
	/// CalculateSkillPoints.
	/// </summary>
	int _skillPoints = 5;
	/// <summary>
	/// Persisted under "Purchased Skill Points"; CalculateSkillPoints reads that pref directly
	/// rather than this field.
	/// </summary>
	int _purchasedSkillPoints;

	/// <summary>
	/// Forwards to the attribute list, so any attribute can be read by its stat id.
	/// </summary>
	public CharacterAttribute this[InvStat.Identifier id] {
		get {
			return attributes[id];
		}
	}
	
	public AudioClip purchaseSound;

	public UILabel skillPointsLabel;
	public UILabel[] purchaseSkillLabel;
	
	public GameObject purchaseLoot;
	public GameObject purchaseWalk;
	public GameObject purchaseFly;
	public GameObject purchaseDig;

	public UISlicedSprite[] unlimitedButtons;
	public UISlicedSprite lootButton;
	public UISlicedSprite walkButton;
	public UISlicedSprite flyButton;
	public UISlicedSprite digButton;
	
	/// <summary>
	/// Raised with the new total after every assignment to skillPoints, including the load in Start
	/// and each decrement.
	/// </summary>
	public event Action<int> OnSkill;
		
	
	public int purchasedSkillPoints {
		get {
			return _purchasedSkillPoints;
		}
		// Only calls SetInt; writing to storage waits for a later CharPrefs.Current().Save(),
		// which the LevelUp methods and ResetSkills make.
		set {
			_purchasedSkillPoints = value;
			CharPrefs.Current().SetInt("Purchased Skill Points", (int)_purchasedSkillPoints);
		}
	}
	
	public int skillPoints {
		get {
			return _skillPoints;
		}
		// Every write, including the += in PurchaseSkill and the -- in each LevelUp, both persists
		// the value and notifies OnSkill listeners.
		set {
			_skillPoints = value;
			CharPrefs.Current().SetInt("Skill Points", _skillPoints);
			if (OnSkill != null)
				OnSkill((int)value);
		}
	}

	/// <summary>
	/// A legacy float stored under key overrides the attribute's base value; the -1 default marks a
	/// missing key, so only stored values of 0 or more are applied. The key is not deleted here, so
	/// it is reapplied on each Start until a LevelUp method or ResetSkills removes it.
	/// </summary>
	void FixObsolete(InvStat.Identifier id, string key)
	{
		float value = CharPrefs.Current().GetFloat(key, -1.0f);
		if(value >= 0) {
			CharacterAttribute attr = attributes[id];
			attr.baseMaxValue = value;
		}
	}

	/// <summary>
	/// The legacy modifiers are applied before anything else reads the attributes, so the labels
	/// drawn at the end already show the migrated values.
	/// </summary>
	public void Start()
	{
		FixObsolete(InvStat.Identifier.SwordDamage, "Sword modifier");
		FixObsolete(InvStat.Identifier.MagicDamage, "Magic modifier");
		FixObsolete(InvStat.Identifier.BowForce, "Bow Force modifier");
		FixObsolete(InvStat.Identifier.BowDamage, "Arrow Damage modifier");
		FixObsolete(InvStat.Identifier.GunDamage, "Gun Power modifier");
		FixObsolete(InvStat.Identifier.LootDistance, "Loot Distance modifier");
		FixObsolete(InvStat.Identifier.Speed, "Forward Speed modifier");
		FixObsolete(InvStat.Identifier.FlySpeed, "Fly Speed modifier");
		FixObsolete(InvStat.Identifier.DigSpeed, "Digging Speed modifier");
			
		// With no saved key this loads 5; the setter writes the value back and fires OnSkill.
		skillPoints = CharPrefs.Current().GetInt("Skill Points", _skillPoints);
		
		purchasedSkillPoints = CharPrefs.Current().GetInt("Purchased Skill Points", _purchasedSkillPoints);
		
		// Both prices are activated before their Value is read below and in every purchase.
		skillPointCost.Activate();
		skillPointResetCost.Activate();
		foreach(var label in purchaseSkillLabel) 
			label.text = skillPointCost.Value.ToString();
		RefreshSkillPointsLabel();
	}
	
	/// <summary>
	/// Saves only the attribute list; CharPrefs keeps a separate Save, which ResetSkills calls
	/// right after this.
	/// </summary>
	public void Save()
	{
		attributes.Save();
	}
	
	/// <summary>
	/// The counter label is hidden when no points are left.
	/// </summary>
	void RefreshSkillPointsLabel()
	{
		skillPointsLabel.enabled = skillPoints > 0;
		skillPointsLabel.text = skillPoints.ToString();
	}
	
	/// <summary>
	/// Needs purchaseSkillAction set beforehand, which every *Purchase method does. On success the
	/// purchased total and the unspent points both grow by points, and the stored action then
	/// spends one of them. Example: 0 points, price 30, 50 diamonds leaves 20 diamonds, purchased
	/// +1, skillPoints 1, and HealthLevelUp brings it back to 0 with +10 health. Too few diamonds
	/// sends "ShowMoreDiamond" to this GameObject instead.
	/// </summary>
	void PurchaseSkill(int cost, int points = 1)
	{
		if(DiamondManager.value >= cost) {
			DiamondManager.Spend(cost);
			purchasedSkillPoints += points;
			skillPointCost.Variant.TrackGoal("Purchased", cost);
			skillPoints += points;
			purchaseSkillAction();
			if(!NGUITools.mute)
				NGUITools.PlaySound(purchaseSound);
		}
		else {
			SendMessage("ShowMoreDiamond");
		}
	}
	
	/// <summary>
	/// Total of points ever earned: 5, plus 1 for each level 1 to 10, 2 for each level 11 to 29, 3
	/// for each level from 30 up to maxLvl - 1, and 20 for maxLvl itself, plus any purchased
	/// points. Example: curLvl 12 gives 5 + 10 + 2 + 2 = 19 before purchases.
	/// </summary>
	public int CalculateSkillPoints()
	{
		int points = 5;
		for(int i = 1; i <= experience.curLvl; i++) {
			if(i <= 10) points += 1;
			else if(i <= 29) points += 2;
			else if(i <= (experience.maxLvl - 1)) points += 3;
			else if(i <= experience.maxLvl) points += 20;
		}
		points += CharPrefs.Current().GetInt("Purchased Skill Points", 0);
		return points;
	}
	
	/// <summary>
	/// Refresh runs after the base value changes so the attribute can recompute from the new base.
	/// </summary>
	void ResetAttribute(InvStat.Identifier id, float value)
	{
		var attr = attributes[id];
		attr.baseMaxValue = value;
		attr.Refresh();
	}
	
	/// <summary>
	/// Puts every base value back to its starting value, with dig speed at 1 because that stat goes
	/// down as it is upgraded. It leaves skillPoints unchanged; ResetSkillsPurchase restores them
	/// before calling this.
	/// </summary>
	public void ResetSkills()
	{
		ResetAttribute(InvStat.Identifier.Health, 100);
		ResetAttribute(InvStat.Identifier.Mana, 100);
		ResetAttribute(InvStat.Identifier.Breath, 30);
		
		ResetAttribute(InvStat.Identifier.SwordDamage, 0);
		ResetAttribute(InvStat.Identifier.MagicDamage, 0);
		ResetAttribute(InvStat.Identifier.BowForce, 0);
		ResetAttribute(InvStat.Identifier.BowDamage, 0);
		ResetAttribute(InvStat.Identifier.GunDamage, 0);
		ResetAttribute(InvStat.Identifier.LootDistance, 0);
		ResetAttribute(InvStat.Identifier.Speed, 0);
		ResetAttribute(InvStat.Identifier.FlySpeed, 0);
		ResetAttribute(InvStat.Identifier.DigSpeed, 1);
		// Removing the legacy keys stops FixObsolete from putting the old values back on the next
		// Start.
		foreach(var key in new string[]{"Sword modifier", "Magic modifier", "Bow Force modifier", "Arrow Damage modifier", "Gun Power modifier", "Loot Distance modifier", "Forward Speed modifier", "Fly Speed modifier", "Digging Speed modifier"})
			CharPrefs.Current().DeleteKey(key);
		Save();
		CharPrefs.Current().Save();
		talents.Refresh();
		CollectStats();
	}
	
	/// <summary>
	/// Points already spent (earned minus unspent, never below 0) times the per-point reset price.
	/// Example: 19 earned and 4 unspent cost 15 times the reset price.
	/// </summary>
	public int ResetSkillCost {
		get {
			int points = Mathf.Max(0, CalculateSkillPoints() - skillPoints);
			return points * (int)skillPointResetCost.Value;
		}
	}
	
	/// <summary>
	/// Adding the difference sets skillPoints to the full earned total in one assignment, so
	/// OnSkill fires once. No diamonds are taken here.
	/// </summary>
	public void ResetSkillsPurchase()
	{
		skillPoints += CalculateSkillPoints() - skillPoints;
		ResetSkills();
	}

	/// <summary>
	/// Expects a UILabel and a UIButtonMessage somewhere under obj.
	/// </summary>
	void ActivatePurchase(GameObject obj)
	{
		obj.GetComponentInChildren<UILabel>().text = skillPointCost.Value.ToString();
		obj.GetComponentInChildren<UIButtonMessage>().enabled = true;
	}
	
	void DeactivatePurchase(GameObject obj)
	{
		obj.GetComponentInChildren<UILabel>().text = "--";
		obj.GetComponentInChildren<UIButtonMessage>().enabled = false;
	}
	
	/// <summary>
	/// Builds the translated name, then the green base value, then a cyan "(+bonus)" when maxValue
	/// differs from the base. The bracketed hex codes are NGUI color tags, and [-] ends the color.
	/// Example: base 100, max 120 gives "[00FF00]100[-] [00FFFF](+20)[-]" after the name.
	/// </summary>
	string CreateStatLabel_INTERNAL(string sheet, CharacterAttribute attr, string start)
	{
		string text = T.UI(sheet) + start + attr.baseMaxValue.ToString("F0") + "[-]";
		if(!Mathf.Approximately(attr.maxValue, attr.baseMaxValue)) {
			text += " [00FFFF](+" + (attr.maxValue - attr.baseMaxValue).ToString("F0") + ")[-]";
		}
		return text;
	}

	string CreateStatLabel(string sheet, CharacterAttribute attr)
	{
		return CreateStatLabel_INTERNAL(sheet, attr, " [00FF00]");
	}
	
	string CreateStatLabelPlus(string sheet, CharacterAttribute attr)
	{
		return CreateStatLabel_INTERNAL(sheet, attr, " [00FF00]+");
	}
	
	/// <summary>
	/// The skill point counter is always refreshed; the rest of the screen is only rebuilt while
	/// skillsCamera is active in the hierarchy.
	/// </summary>
	public void CollectStats()
	{
		RefreshSkillPointsLabel();

		if(!skillsCamera.activeInHierarchy)
			return;
				
		CharacterAttributeMax attrLoot = attributes.GetMax(InvStat.Identifier.LootDistance);
		CharacterAttributeMax attrSpeed = attributes.GetMax(InvStat.Identifier.Speed);
		CharacterAttributeMax attrFly = attributes.GetMax(InvStat.Identifier.FlySpeed);
		CharacterAttributeMin attrDig = attributes.GetMin(InvStat.Identifier.DigSpeed);
		
		healthStats.text = CreateStatLabel("Player Health:", attributes[InvStat.Identifier.Health]);
		manaStats.text = CreateStatLabel("Player Mana:", attributes[InvStat.Identifier.Mana]);
		breathStats.text = CreateStatLabel("Underwater Breath:", attributes[InvStat.Identifier.Breath]);

		swordAttackStats.text = CreateStatLabelPlus("Sword Damage:", attributes[InvStat.Identifier.SwordDamage]);
		magicAttackStats.text = CreateStatLabelPlus("Magic Damage:", attributes[InvStat.Identifier.MagicDamage]);
		bowStats.text = CreateStatLabelPlus("Bow Shoot Force:", attributes[InvStat.Identifier.BowForce]);
		bowAttackStats.text = CreateStatLabelPlus("Arrow Damage:", attributes[InvStat.Identifier.BowDamage]);
		gunStats.text = CreateStatLabelPlus("Gun Power:", attributes[InvStat.Identifier.GunDamage]);

		lootStats.text = T.UI("Loot Distance:");
		// Yellow marks a stat already at its cap, and green marks one that can still grow.
		lootStats.text += Mathf.Approximately(attrLoot.baseMaxValue, attrLoot.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		lootStats.text += attrLoot.baseMaxValue.ToString("F1") + "[-]";
		
		walkStats.text = T.UI("Walk Speed:");
		walkStats.text += Mathf.Approximately(attrSpeed.baseMaxValue, attrSpeed.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		walkStats.text += attrSpeed.baseMaxValue.ToString("F2") + "[-]";
		
		flySpeedStats.text = T.UI("Fly Speed:");
		flySpeedStats.text += Mathf.Approximately(attrFly.baseMaxValue, attrFly.absoluteMax) ? " [FFFF00]+" : " [00FF00]+";
		flySpeedStats.text += attrFly.baseMaxValue.ToString("F1") + "[-]";
		
		// Dig speed is kept as a factor that falls from 1, and is shown as (1 - base) × 10.
		// Example: base 0.95 is shown as 0.5.
		float curSpeed = (attrDig.baseMaxValue - 1.0f) * -10.0f;
		digSpeedStats.text = T.UI("Dig speed:");
		// The 0.01 tolerance matches the 0.01 step taken by DigSpeedLevelUp.
		digSpeedStats.text += Helper.Approximately(attrDig.baseMaxValue, attrDig.absoluteMin, 0.01f) ? " [FFFF00]+" : " [00FF00]+";
		digSpeedStats.text += curSpeed.ToString("F1") + "[-]";

		// Same spent-points formula as ResetSkillCost.
		int stepPoints = Mathf.Max(0, CalculateSkillPoints() - skillPoints);
		resetStats.text = (stepPoints * (int)skillPointResetCost.Value).ToString();
		
		// Nothing spent means nothing to reset, so the button is turned off.
		resetButton.isEnabled = stepPoints != 0;
		resetButton.UpdateColor(stepPoints != 0, true);
		
		// For these capped stats the bonus is taken from value, not maxValue as in
		// CreateStatLabel_INTERNAL.
		if(!Mathf.Approximately(attrLoot.baseMaxValue, attrLoot.value)) {
			lootStats.text += " [00FFFF](+" + (attrLoot.value - attrLoot.baseMaxValue).ToString("F1") + ")[-]";
		}
		
		// Upgrades are offered only while the base is strictly below the cap and also not
		// approximately equal to it, so a float that lands just under the cap is treated as
		// capped.
		if(attrLoot.baseMaxValue < attrLoot.absoluteMax && !Mathf.Approximately(attrLoot.baseMaxValue, attrLoot.absoluteMax)) {
			lootButton.enabled = true;
			ActivatePurchase(purchaseLoot);
		} else {
			lootButton.enabled = false;
			DeactivatePurchase(purchaseLoot);
		}
		
		if(!Mathf.Approximately(attrSpeed.baseMaxValue, attrSpeed.value)) {
			walkStats.text += " [00FFFF](+" + (attrSpeed.value - attrSpeed.baseMaxValue).ToString("F2") + ")[-]";
		}
		
		if(attrSpeed.baseMaxValue < attrSpeed.absoluteMax && !Mathf.Approximately(attrSpeed.baseMaxValue, attrSpeed.absoluteMax)) {
			walkButton.enabled = true;
			ActivatePurchase(purchaseWalk);
		} else {
			walkButton.enabled = false;
			DeactivatePurchase(purchaseWalk);
		}
		
		if(!Mathf.Approximately(attrFly.baseMaxValue, attrFly.value)) {
			flySpeedStats.text += " [00FFFF](+" + (attrFly.value - attrFly.baseMaxValue).ToString("F1") + ")[-]";
		}
		
		if(attrFly.baseMaxValue < attrFly.absoluteMax && !Mathf.Approximately(attrFly.baseMaxValue, attrFly.absoluteMax)) {
			flyButton.enabled = true;
			ActivatePurchase(purchaseFly);
		} else {
			flyButton.enabled = false;
			DeactivatePurchase(purchaseFly);
		}
		
		if(!Helper.Approximately(attrDig.baseMaxValue, attrDig.value, 0.01f)) {
			// The bonus uses the same converted units as the base: the converted value minus the
			// converted base.
			digSpeedStats.text += " [00FFFF](+" + (((attrDig.value - 1.0f) * -10.0f) - curSpeed).ToString("F1") + ")[-]";
		}
		
		// Mirrors the checks above, because dig speed improves by going down toward absoluteMin.
		if(attrDig.baseMaxValue > attrDig.absoluteMin && !Helper.Approximately(attrDig.baseMaxValue, attrDig.absoluteMin, 0.01f)) {
			digButton.enabled = true;
			ActivatePurchase(purchaseDig);
		} else {
			digButton.enabled = false;
			DeactivatePurchase(purchaseDig);
		}
		
		// With no points left, every upgrade button is turned off, overriding the cap checks
		// above. The purchase widgets keep the state those checks gave them, so diamonds can still
		// buy a point.
		if(skillPoints > 0) {
			foreach(var button in unlimitedButtons)
				button.enabled = true;
		}
		else {
			foreach(var button in unlimitedButtons)
				button.enabled = false;
			lootButton.enabled = false;
			walkButton.enabled = false;
			flyButton.enabled = false;
			digButton.enabled = false;
		}
	}

	/// <summary>
	/// Does nothing without a point to spend. Unlike the other LevelUp methods, it raises the stat
	/// through health and logs no analytics event.
	/// </summary>
	void HealthLevelUp()
	{
		if(skillPoints > 0) {
			health.HealthLevelUp(10);
			skillPoints--;
			CollectStats();
			CharPrefs.Current().Save();
		}
	}

	/// <summary>
	/// Same pattern as every *Purchase method: the matching LevelUp runs only if PurchaseSkill is
	/// able to take the diamonds.
	/// </summary>
	void HealthPurchase()
	{
		purchaseSkillAction = HealthLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void ManaLevelUp()
	{
		if(skillPoints > 0) {
			health.ManaLevelUp(10);
			skillPoints--;
			CollectStats();
			CharPrefs.Current().Save();
		}
	}
	
	void ManaPurchase()
	{
		purchaseSkillAction = ManaLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void BreathSkillLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.Breath];
			// Each point adds 5 to the breath base.
			attribute.baseMaxValue += 5;
			skillPoints--;
			CollectStats();
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void BreathSkillPurchase()
	{
		purchaseSkillAction = BreathSkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}

	void SwordAttackLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.SwordDamage];
			attribute.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			// The logged level is the base value after the increase.
			Analytics.LogEvent("Skill", new string[]{"skill:swordDamage", "level:" + attribute.baseMaxValue.ToString()});
			// Deleting the legacy key keeps FixObsolete from overwriting the new base on the next
			// Start.
			CharPrefs.Current().DeleteKey("Sword modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void SwordAttackPurchase()
	{
		purchaseSkillAction = SwordAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void BowAttackLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.BowDamage];
			attribute.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:bowDamage", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Arrow Damage modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void BowAttackPurchase()
	{
		purchaseSkillAction = BowAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void BowShootPowerLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.BowForce];
			// Each point adds 10 to bow force, while the damage stats add 1.
			attribute.baseMaxValue += 10;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:bowForce", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Bow Force modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void BowShootPowerPurchase()
	{
		purchaseSkillAction = BowShootPowerLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}

	void GunAttackLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.GunDamage];
			attribute.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:gunPower", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Gun Power modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void GunAttackPurchase()
	{
		purchaseSkillAction = GunAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void MagicAttackLevelUp()
	{
		if(skillPoints > 0) {
			var attribute = attributes[InvStat.Identifier.MagicDamage];
			attribute.baseMaxValue += 1;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:magicDamage", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Magic modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void MagicAttackPurchase()
	{
		purchaseSkillAction = MagicAttackLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void LootSkillLevelUp()
	{
		// The cast needs the loot attribute to be a CharacterAttributeMax so that absoluteMax can
		// be read.
		var attribute = attributes[InvStat.Identifier.LootDistance] as CharacterAttributeMax;
		// Only the approximate-equality test guards the cap here, not the strict less-than used in
		// CollectStats.
		if(skillPoints > 0 && !Mathf.Approximately(attribute.baseMaxValue, attribute.absoluteMax)) {
			attribute.baseMaxValue += 0.1f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:lootDistance", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Loot Distance modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void LootSkillPurchase()
	{
		purchaseSkillAction = LootSkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}

	void MoveSpeedLevelUp()
	{
		var attribute = attributes[InvStat.Identifier.Speed] as CharacterAttributeMax;
		if(skillPoints > 0 && !Mathf.Approximately(attribute.baseMaxValue, attribute.absoluteMax)) {
			// Each point adds 0.05 to forward speed.
			attribute.baseMaxValue += 0.05f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:forwardSpeed", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Forward Speed modifier");
			// The backward and sideways keys are cleared as well, although FixObsolete never reads
			// them.
			CharPrefs.Current().DeleteKey("Backward Speed modifier");
			CharPrefs.Current().DeleteKey("Sideway Speed modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void MoveSpeedPurchase()
	{
		purchaseSkillAction = MoveSpeedLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}

	void FlySkillLevelUp()
	{
		var attribute = attributes[InvStat.Identifier.FlySpeed] as CharacterAttributeMax;
		if(skillPoints > 0 && !Mathf.Approximately(attribute.baseMaxValue, attribute.absoluteMax)) {
			attribute.baseMaxValue += 0.1f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:flySpeed", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Fly Speed modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void FlySkillPurchase()
	{
		purchaseSkillAction = FlySkillLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}
	
	void DigSpeedLevelUp()
	{
		var attribute = attributes[InvStat.Identifier.DigSpeed] as CharacterAttributeMin;
		if(skillPoints > 0 && !Helper.Approximately(attribute.baseMaxValue, attribute.absoluteMin, 0.01f)) {
			// Each point lowers the factor by 0.01, which CollectStats shows as +0.1.
			attribute.baseMaxValue -= 0.01f;
			skillPoints--;
			CollectStats();
			Analytics.LogEvent("Skill", new string[]{"skill:digSpeed", "level:" + attribute.baseMaxValue.ToString()});
			CharPrefs.Current().DeleteKey("Digging Speed modifier");
			attribute.Save();
			CharPrefs.Current().Save();
		}
	}
	
	void DigSpeedPurchase()
	{
		purchaseSkillAction = DigSpeedLevelUp;
		PurchaseSkill((int)skillPointCost.Value);
	}

	/// <summary>
	/// Set by each *Purchase method just before PurchaseSkill, and run only after a successful
	/// payment; it keeps its last value afterwards.
	/// </summary>
	System.Action purchaseSkillAction;
}
