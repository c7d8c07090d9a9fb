/*
 * Holds the team of five weapon heroes and the team-wide values derived from their purchased
 * upgrades. The heroes property builds every hero, with its base stats and fixed upgrade table, on
 * first access and subscribes this component to each hero's events. When a hero changes, the
 * critical damage, critical chance and gold find values are rebuilt by scanning purchased
 * upgrades, and listeners are told through static events; the united front multiplier is rebuilt
 * only when such an upgrade is bought. Static getters expose these values and the summed team DPS
 * through the single instance set in Awake. ToJson and FromJson save and restore the heroes in
 * array order, and loading recomputes every derived value.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Scene component that owns the hero array; its static members work only once Awake has stored
/// this object in the private instance field.
/// </summary>
public class Heroes : MonoBehaviour {

	/// <summary>
	/// Event with no arguments; subscribers read the new values through the static getters instead.
	/// </summary>
	public class HeroesChangedEvent : UnityEvent {}

	/// <summary>
	/// Icons handed to the Upgrade constructors in the heroes getter; as public serialized fields
	/// they are set in the Inspector and must be assigned before the heroes are first built.
	/// </summary>
	public Sprite spriteFireRate;
	public Sprite spritePlasma;
	public Sprite spriteFirePower;
	public Sprite spriteFlak;
	public Sprite spriteSpread;
	public Sprite spriteUnitedFront;
	public Sprite spriteBooster;
	public Sprite spritePromote;
	public Sprite spriteRocket;
	public Sprite spriteParticle;
    public Sprite spriteGolden;
    public Sprite spriteCriticalChance;
    public Sprite spriteCriticalDamage;


	/// <summary>
	/// Supplies each hero's weapon through GetWeapon; it must be assigned before the first read of
	/// heroes, which Start triggers.
	/// </summary>
	public HeroWeapons heroWeapons;

	/// <summary>
	/// Source of the three stats looked up by name in Awake.
	/// </summary>
	public Stats stats;
	/// <summary>
	/// These three are cached in Awake so the event handlers and GetDPS can update them without
	/// repeating the name lookup.
	/// </summary>
	private Stats.Stat statTotalPromotions;
	private Stats.Stat statTotalUpgrades;	
	private Stats.Stat maxTeamDPS;


	/// <summary>
	/// Stays null until the first read of heroes, which then fills it once and keeps it for the
	/// life of the component.
	/// </summary>
	private Hero[] _heroes;
	/// <summary>
	/// Lazy getter: the first call builds all five heroes and wires their events, and later calls
	/// return the same array. Array order is the save order used by ToJson and FromJson, so
	/// reordering or inserting heroes changes how saved data maps onto them.
	/// </summary>
	public Hero[] heroes {
		get {
			// Start's call to RecalculateUnitedFrontMultiplier is normally the first read, so
			// construction happens there, after Awake has created the static events.
			if(_heroes == null) {
				_heroes = new Hero[5];
				_heroes[0] = new Hero ();
				_heroes[0].name = "Pulse Pistol";
				// Each hero is set up in the same pattern: name, weapon, base damage, a four-entry
				// promotionLevels table, fire rate, a baseCostLevel equal to its array index, and
				// then its upgrade list.
				_heroes[0].weapon = heroWeapons.GetWeapon(HeroWeapons.WeaponType.Pistol);
				_heroes[0].baseDamage = 5;
				// All five heroes share this same four-entry table.
				_heroes[0].promotionLevels = new double[]{ 4745, 4745, 4745, 4745}; 
				_heroes[0].baseRateOfFire = 3;
				_heroes[0].baseCostLevel = 0;
				// Upgrade lists are kept in ascending order of their first argument (10, 25, 50 up
				// to 485). The Recalculate methods stop at the first unpurchased entry, so only
				// the leading run of purchased upgrades counts toward team-wide values; an entry
				// placed out of order is ignored until everything before it is bought. Each list
				// has four Promotion entries, at 100, 200, 300 and 400.
				_heroes[0].SetUpgrades(new  Upgrade[]{
					
					new Upgrade(10, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					
					new Upgrade(25, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(50, "Plasma", "2.5x DPS", spritePlasma, new Upgrade.Mods{
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(75, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(85, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					}),
					new Upgrade(100, "Promote", "Massive DPS boost, but fire rate is reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(110, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(125, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(150, "Plasma", "2.5x DPS", spritePlasma, new Upgrade.Mods{
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(175, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(185, "Critical Damage", "Increase Critical Strike Damage by 3x", spriteCriticalDamage, new Upgrade.Mods{
						{Upgrade.Mod.CriticalDamage, 3},						
					}),
					new Upgrade(200, "Promote", "Massive DPS boost, but fire rate is reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(210, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(225,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(250, "Plasma", "2.5x DPS", spritePlasma, new Upgrade.Mods{
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(275, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(285, "Gold Find", "Increases All Gold Found by 25%", spriteGolden, new Upgrade.Mods{
						{Upgrade.Mod.GoldFind, 1.25},
					}),
					new Upgrade(300, "Promote", "Massive DPS boost, but fire rate is reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(310, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(325,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(350, "Plasma", "2.5x DPS", spritePlasma, new Upgrade.Mods{
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(375, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(385, "Critical Damage", "Increase Critical Strike Damage by 3x", spriteCriticalDamage, new Upgrade.Mods{
						{Upgrade.Mod.CriticalDamage, 3},						
					}),
					new Upgrade(400, "Promote", "Massive DPS boost, but fire rate is reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(410, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(425,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(450, "Plasma", "2.5x DPS", spritePlasma, new Upgrade.Mods{
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(475, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(485, "Fire Power", "Increase Clicker Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					}),				
				});

				// The Flak Cannon fires several projectiles per shot, so it also sets
				// baseProjectileCount.
				_heroes[1] = new Hero ();
				_heroes[1].name = "Flak Cannon";
				_heroes[1].weapon = heroWeapons.GetWeapon(HeroWeapons.WeaponType.FlakCannon);
				_heroes[1].baseDamage = 22;
				_heroes[1].promotionLevels = new double[]{ 4745, 4745, 4745, 4745}; 
				_heroes[1].baseRateOfFire = 2.5f;
				// Its Flak upgrades carry a Projectiles value of 8, twice this base count of 4.
				_heroes[1].baseProjectileCount = 4;
				_heroes[1].baseCostLevel = 1;
				// Besides its own upgrades, this list contributes two Critical Chance entries of
				// 0.02 and two United Front entries of 1.2 to the team-wide values.
				_heroes[1].SetUpgrades(new  Upgrade[]{
					new Upgrade(10, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(25, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(50, "Flak", "2x Projectiles", spriteFlak, new Upgrade.Mods{
						{Upgrade.Mod.Projectiles, 8},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(75, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(85, "Critical Chance", "Increase Chance of Critical Strike by 2%", spriteCriticalChance, new Upgrade.Mods{
						{Upgrade.Mod.CriticalChance, 0.02},
					}),
					new Upgrade(100, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(110, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(125, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(150, "Flak", "2x Projectiles", spriteFlak, new Upgrade.Mods{
						{Upgrade.Mod.Projectiles, 8},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(175, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(185, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
					new Upgrade(200, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(210, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(225, "Rapid", "2.0x DPS & Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(250, "Flak", "2x Projectiles", spriteFlak, new Upgrade.Mods{
						{Upgrade.Mod.Projectiles, 8},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(275,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(285,  "Critical Chance", "Increase Chance of Critical Strike by 2%", spriteCriticalChance, new Upgrade.Mods{
						{Upgrade.Mod.CriticalChance, 0.02},
					}),
					new Upgrade(300, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(310,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(325,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(350, "Flak", "2x Projectiles", spriteFlak, new Upgrade.Mods{
						{Upgrade.Mod.Projectiles, 8},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(375,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(385, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
					new Upgrade(400, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(410, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(425,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(450, "Flak", "2x Projectiles", spriteFlak, new Upgrade.Mods{
						{Upgrade.Mod.Projectiles, 8},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(475,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(485, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					})
					
				});

				_heroes[2] = new Hero ();
				_heroes[2].name = "Spread Rifle";
				_heroes[2].weapon = heroWeapons.GetWeapon(HeroWeapons.WeaponType.SpreadRifle);
				_heroes[2].baseDamage = 74;
				_heroes[2].promotionLevels = new double[]{ 4745, 4745, 4745, 4745}; 
				_heroes[2].baseRateOfFire = 2;
				// The Spread upgrades in this list give a Projectiles value of 6, twice this base
				// of 3, and also double fire rate and DPS.
				_heroes[2].baseProjectileCount = 3;
				_heroes[2].baseCostLevel = 2;
				// Team-wide entries here: United Front at 85 and 485, Critical Damage at 185,
				// Critical Chance at 285 and a 1.5 Gold Find at 385.
				_heroes[2].SetUpgrades(new  Upgrade[]{
					new Upgrade(10, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(25, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(50, "Spread", "2x Projectiles", spriteSpread, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.Projectiles, 6},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(75, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(85, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
					new Upgrade(100, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(110, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(125, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(150, "Spread", "2x Projectiles", spriteSpread, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.Projectiles, 6},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(175, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(185, "Critical Damage", "Increase Critical Strike Damage by 3x", spriteCriticalDamage, new Upgrade.Mods{
						{Upgrade.Mod.CriticalDamage, 3},						
					}),
					new Upgrade(200, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(210, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(225,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(250, "Spread", "2x Projectiles", spriteSpread, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.Projectiles, 6},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(275, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(285, "Critical Chance", "Increase Chance of Critical Strike by 2%", spriteCriticalChance, new Upgrade.Mods{
						{Upgrade.Mod.CriticalChance, 0.02},
					}),
					new Upgrade(300, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(310, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(325,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(350, "Spread", "2x Projectiles", spriteSpread, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.Projectiles, 6},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(375,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(385, "Gold Find", "Increases All Gold Found by 50%", spriteGolden, new Upgrade.Mods{
						{Upgrade.Mod.GoldFind, 1.5},
					}),
					new Upgrade(400, "Promote", "Massive DPS boost, but fire rate & projectile # are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(410, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(425,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(450, "Spread", "2x Projectiles", spriteSpread, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.Projectiles, 6},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(475,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(485, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),		
				});

				_heroes[3] = new Hero ();
				_heroes[3].name = "Rocket Launcher";
				_heroes[3].weapon = heroWeapons.GetWeapon(HeroWeapons.WeaponType.RocketLauncher);
				_heroes[3].baseDamage = 245;
				_heroes[3].promotionLevels = new double[]{ 4745, 4745, 4745, 4745}; 
				_heroes[3].baseRateOfFire = 1;
				_heroes[3].baseCostLevel = 3;
				// Only this hero sets a base splash value; its Booster upgrades carry a Splash
				// value of 0.5, twice this base.
				_heroes[3].baseSplash = 0.25d;
				// Booster entries pair the Splash value with a HeroDPS factor of 2 at 25 and 3 at
				// 175, 250, 375 and 475.
				_heroes[3].SetUpgrades(new  Upgrade[]{
					new Upgrade(10, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(25, "Booster", "2x Spash Damage and DPS", spriteBooster, new Upgrade.Mods{
						{Upgrade.Mod.Splash, 0.5f},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(50, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(75, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(85, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					}),
					new Upgrade(100, "Promote", "Massive DPS boost, but fire rate & splash damage are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(110, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(125, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(150, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(175, "Booster", "2x Splash Damage & 3x DPS", spriteBooster, new Upgrade.Mods{
						{Upgrade.Mod.Splash, 0.5f},
						{Upgrade.Mod.HeroDPS, 3},
					}),
					new Upgrade(185, "Critical Chance", "Increase Chance of Critical Strike by 2%", spriteCriticalChance, new Upgrade.Mods{
						{Upgrade.Mod.CriticalChance, 0.02},
					}),
					new Upgrade(200, "Promote", "Massive DPS boost, but fire rate & splash damage are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(210, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(225,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(250, "Booster", "2x Splash Damage 3x DPS", spriteBooster, new Upgrade.Mods{
						{Upgrade.Mod.Splash, 0.5f},
						{Upgrade.Mod.HeroDPS, 3},
					}),
					new Upgrade(275, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(285, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					}),
					new Upgrade(300, "Promote", "Massive DPS boost, but fire rate & splash damage are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(310, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(325,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(350, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(375, "Booster", "2x Splash Damage 3x DPS", spriteBooster, new Upgrade.Mods{
						{Upgrade.Mod.Splash, 0.5f},
						{Upgrade.Mod.HeroDPS, 3},
					}),
					new Upgrade(385, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
					new Upgrade(400, "Promote", "Massive DPS boost, but fire rate & splash damage are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(410, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(425,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(450, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(475, "Booster", "2x Splash Damage 3x DPS", spriteBooster, new Upgrade.Mods{
						{Upgrade.Mod.Splash, 0.5f},
						{Upgrade.Mod.HeroDPS, 3},
					}),
					new Upgrade(485, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
				});

				_heroes[4] = new Hero ();
				_heroes[4].name = "Particle Ball";
				_heroes[4].weapon = heroWeapons.GetWeapon(HeroWeapons.WeaponType.ParticleBall);
				_heroes[4].baseDamage = 976;
				_heroes[4].promotionLevels = new double[]{ 4745, 4745, 4745, 4745}; 
				_heroes[4].baseRateOfFire = 0.75f;
				_heroes[4].baseCostLevel = 4;
				// Only this hero sets baseCollider; its four Collider upgrades each carry a value
				// of 10, and unlike most upgrades they have no HeroDPS entry.
				_heroes[4].baseCollider = 5;
				// Team-wide entries here: United Front at 185, Critical Chance at 285 and a 1.5
				// Gold Find at 385.
				_heroes[4].SetUpgrades(new  Upgrade[]{
					new Upgrade(10, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(25, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(50, "Collider", "Critical Burst Damage Does 10x Damage", spriteParticle, new Upgrade.Mods{
						{Upgrade.Mod.Collider, 10},
					}),
					new Upgrade(75, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(85, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					}),
					new Upgrade(100, "Promote", "Massive DPS boost, but fire rate & critical burst are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(110, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(125, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(150, "Collider", "Critical Burst Damage Does 10x Damage", spriteParticle, new Upgrade.Mods{
						{Upgrade.Mod.Collider, 10},
					}),
					new Upgrade(175, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(185, "United Front", "Increases Team DPS by 20%", spriteUnitedFront, new Upgrade.Mods{
						{Upgrade.Mod.UnitedFront, 1.2},
					}),
					new Upgrade(200, "Promote", "Massive DPS boost, but fire rate & critical burst are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(210, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(225,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(250, "Collider", "Critical Burst Damage Does 10x Damage", spriteParticle, new Upgrade.Mods{
						{Upgrade.Mod.Collider, 10},
					}),
					new Upgrade(275, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(285, "Critical Chance", "Increase Chance of Critical Strike by 2%", spriteCriticalChance, new Upgrade.Mods{
						{Upgrade.Mod.CriticalChance, 0.02},
					}),
					new Upgrade(300, "Promote", "Massive DPS boost, but fire rate & critical burst are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(310, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(325,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(350, "Collider", "Critical Burst Damage Does 10x Damage", spriteParticle, new Upgrade.Mods{
						{Upgrade.Mod.Collider, 10},
					}),
					new Upgrade(375, "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(385, "Gold Find", "Increases All Gold Found by 50%", spriteGolden, new Upgrade.Mods{
						{Upgrade.Mod.GoldFind, 1.5},
					}),
					new Upgrade(400, "Promote", "Massive DPS boost, but fire rate & critical burst are reduced", spritePromote, new Upgrade.Mods{
						{Upgrade.Mod.Promotion, 1},
					}),
					new Upgrade(410, "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(425,  "Rapid", "2x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2},
						{Upgrade.Mod.HeroDPS, 2},
					}),
					new Upgrade(450, "Collider", "Critical Burst Damage Does 10x Damage", spriteParticle, new Upgrade.Mods{
						{Upgrade.Mod.Collider, 10},
					}),
					new Upgrade(475,  "Rapid", "2.5x Fire Rate", spriteFireRate, new Upgrade.Mods{
						{Upgrade.Mod.FireRate, 2.5f},
						{Upgrade.Mod.HeroDPS, 2.5f},
					}),
					new Upgrade(485, "Fire Power", "Increase Click Pistol damage by 0.5% of Total DPS", spriteFirePower, new Upgrade.Mods{
						{Upgrade.Mod.ClickDamage, 0.005},
					})
					
				});
				// Listeners are added only here, and this block runs only once, so each handler is
				// registered exactly once per hero.
				foreach(Hero hero in _heroes) {
					hero.onHeroChanged.AddListener(OnHeroChanged);
					hero.onUnitedFrontAdded.AddListener(OnUnitedFrontPurchased);
					hero.onHeroPromoted.AddListener(OnHeroPromoted);
					hero.onHeroUpgraded.AddListener(OnHeroUpgraded);
				}
			}
			// Later reads skip the build and return the cached array.
			return _heroes;
		}
	}
	/// <summary>
	/// Team DPS factor: the product of every counted United Front value, 1 when none is bought.
	/// </summary>
	private double unitedFrontMultiplier = 1;
    /// <summary>
    /// Starts at 5 and goes up by each counted Critical Damage value, so it is never below 5.
    /// </summary>
    private double criticalMultiplier = 5;
    /// <summary>
    /// Sum of counted Critical Chance values, 0 with none; it is float because GetCriticalChance
    /// returns float.
    /// </summary>
    private float criticalChance = 0;
    /// <summary>
    /// Product of counted Gold Find values; 1 leaves gold unchanged.
    /// </summary>
    private double goldFindMultiplier = 1;

    /// <summary>
    /// Both events are created anew in Awake, so any listener must subscribe after Awake; a
    /// listener attached to an earlier object would not be on the new one.
    /// </summary>
    public static HeroesChangedEvent onHeroesChanged;
	public static HeroesChangedEvent onUnitedFrontChanged;


	/// <summary>
	/// Runs before Start and before any other component's Start, so the instance, the events and
	/// the cached stats exist before heroes is first built.
	/// </summary>
	private void Awake() {
		instance = this;
		onHeroesChanged = new HeroesChangedEvent();
		onUnitedFrontChanged = new HeroesChangedEvent();

		// The names must match stats registered in the Stats component.
		statTotalPromotions = stats.GetStat("Total Promotions");
		statTotalUpgrades = stats.GetStat("Total Upgrades");	
		maxTeamDPS = stats.GetStat("Max Team DPS");

	}

	/// <summary>
	/// Builds the heroes on first access and sets the united front multiplier from whatever
	/// upgrades are already purchased at that point. If the value stays at 1, no event fires.
	/// </summary>
	private void Start() {
		RecalculateUnitedFrontMultiplier();
	}

	/// <summary>
	/// Each frame every hero applies its damage, counting down from the last hero to the first.
	/// </summary>
	private void Update() {
		for(int i = heroes.Length - 1; i >= 0; --i) {
			heroes[i].ApplyDamage();
		}

	}

	/// <summary>
	/// Runs for any change on any hero and rebuilds three of the derived values before telling
	/// listeners, so handlers of onHeroesChanged already see the updated getters. The united front
	/// value is not rebuilt here; it follows the separate onUnitedFrontAdded event.
	/// </summary>
	private void OnHeroChanged() {
		RecalculateCriticalMultiplier();
		RecalculateCriticalChance();
		RecalculateGoldFindMultiplier();
		onHeroesChanged.Invoke();
	}

	/// <summary>
	/// A full rescan is used instead of multiplying in the new value, so the result matches a fresh
	/// load.
	/// </summary>
	private void OnUnitedFrontPurchased() {
		RecalculateUnitedFrontMultiplier();
	}

	/// <summary>
	/// The promotion and upgrade counters go up by one for each event a hero raises.
	/// </summary>
	private void OnHeroPromoted() {
		statTotalPromotions.value += 1;
	}

	private void OnHeroUpgraded() {
		statTotalUpgrades.value += 1;
	}

    /// <summary>
    /// The static getters read the cached field and do no scan. They need Awake to have set
    /// instance; before that, instance is null and the call throws.
    /// </summary>
    public static double GetUnitedFrontMultiplier() {
		return instance.unitedFrontMultiplier;
	}

    public static double GetCriticalMultiplier()
    {
        return instance.criticalMultiplier;
    }

    public static float GetCriticalChance()
    {
        return instance.criticalChance;
    }

    public static double GetGoldFindMultiplier()
    {
        return instance.goldFindMultiplier;
    }

	/// <summary>
	/// Rebuilds from the base of 5 each time so repeated calls do not stack. Example: Pulse Pistol
	/// bought through 385, so both its Critical Damage entries count, plus Spread Rifle through 185
	/// gives 5 + 3 + 3 + 3 = 14.
	/// </summary>
	private void RecalculateCriticalMultiplier()
	{
		criticalMultiplier = 5;
		foreach (Hero hero in heroes)
		{
			foreach (var upgrade in hero.upgrades)
			{
				// Upgrade lists are in purchase order, so the first unpurchased entry ends the
				// scan for this hero; later entries, even if marked purchased, are not counted.
				if (!upgrade.IsPurchased()) break;

				if (upgrade.mods.ContainsKey(Upgrade.Mod.CriticalDamage))
				{
					// Critical damage values add to the total rather than multiply it.
					criticalMultiplier += upgrade.mods[Upgrade.Mod.CriticalDamage];
				}
			}
		}
	}

	/// <summary>
	/// Same prefix scan as above, adding chances. Example: Flak Cannon through 285 counts its two
	/// 0.02 entries, giving 0.04; adding Rocket Launcher through 185 makes it 0.06.
	/// </summary>
	private void RecalculateCriticalChance()
	{
		criticalChance = 0f;
		foreach (var hero in heroes)
		{
			foreach(var upgrade in hero.upgrades)
			{
				if (!upgrade.IsPurchased()) break;

				if (upgrade.mods.ContainsKey(Upgrade.Mod.CriticalChance))
				{
					// The double mod value is cast to match the float field.
					criticalChance += (float)upgrade.mods[Upgrade.Mod.CriticalChance];
				}
			}
		}
	}

	/// <summary>
	/// Gold Find values multiply rather than add. Example: Pulse Pistol through 285 (1.25) and
	/// Spread Rifle through 385 (1.5) give 1.25 × 1.5 = 1.875.
	/// </summary>
	private void RecalculateGoldFindMultiplier()
	{
		goldFindMultiplier = 1f;
		foreach (var hero in heroes)
		{
			foreach(var upgrade in hero.upgrades)
			{
				if (!upgrade.IsPurchased()) break;

				if (upgrade.mods.ContainsKey(Upgrade.Mod.GoldFind))
				{
					// The cast to float is exact for the values 1.25 and 1.5 used in the tables.
					goldFindMultiplier *= (float)upgrade.mods[Upgrade.Mod.GoldFind];
				}
			}
		}
	}

	/// <summary>
	/// Same prefix scan, multiplying United Front values. Example: Spread Rifle through 85 and Flak
	/// Cannon through 185 give 1.2 × 1.2 = 1.44.
	/// </summary>
	private void RecalculateUnitedFrontMultiplier() {

		// The old value is kept so the event below fires only on a real change.
		var previousValue = unitedFrontMultiplier;
		unitedFrontMultiplier = 1f;
		foreach(var hero in heroes) {
			foreach(var upgrade in hero.upgrades) {
				if(!upgrade.IsPurchased()) break;

				if(upgrade.mods.ContainsKey(Upgrade.Mod.UnitedFront)) {
					unitedFrontMultiplier *= upgrade.mods[Upgrade.Mod.UnitedFront];
				}
			}
		}

		// Exact comparison works because both values come from the same multiplications in the
		// same order; if the set of counted upgrades is unchanged, the result is identical and no
		// event is sent.
		if(previousValue != unitedFrontMultiplier) {
			onUnitedFrontChanged.Invoke();
		}

	}

    /// <summary>
    /// Sums each hero's current DPS. It also raises the Max Team DPS stat to the new total when
    /// that is higher, so every call can update the stat and the stat never goes down here.
    /// </summary>
    public static double GetDPS()
    {
        double dps = 0;
        for(int i = 0; i < instance.heroes.Length; ++i)
        {
            dps += instance.heroes[i].GetDPS();
        }
        // Math.Max keeps the stored value as a high-water mark.
        instance.maxTeamDPS.value = Math.Max(instance.maxTeamDPS.value, dps);
        return dps;
    }

    /// <summary>
    /// Extra click damage is a fraction of team DPS. The fraction is the sum of each hero's
    /// percentage. Example: percentages of 0.005 and 0.005 with a team DPS of 2000 give 0.01 × 2000
    /// = 20.
    /// </summary>
    public static double GetExtraClickDamage()
    {
        double damage = 0;
        double percentageOfDPS = 0;

        for(int i = 0; i < instance.heroes.Length; ++i)
        {
            percentageOfDPS += instance.heroes[i].GetExtraClickDamagePercent();
        }
        // With no percentage, GetDPS is skipped and 0 is returned, so the Max Team DPS stat is not
        // touched on that path.
        if(percentageOfDPS > 0)
        {
            damage = percentageOfDPS * GetDPS();
        }

        return damage;
    }

    /// <summary>
    /// Forwards the time warp to every hero; any effect on DPS or gold comes from Hero.
    /// </summary>
    public static void DoTimeWarp() {
		foreach(var hero in instance.heroes) {
			hero.DoTimeWarp();
		}
	}

	/// <summary>
	/// Counts heroes whose level is above zero, so 0 means none bought and 5 means all.
	/// </summary>
	public int GetTotalPurchasedHeroes() {
		int total = 0;
		for(int i = 0; i < heroes.Length; i++) {
			if(heroes[i].curLevel > 0) {
				total += 1;
			}
		}
		return total;
	}

	/// <summary>
	/// Output shape is an object with a "Heroes" array holding one entry per hero, in heroes order.
	/// </summary>
	public JSONObject ToJson() {
		var heroesObject = new JSONObject();
		var heroesJson = new JSONObject(JSONObject.Type.ARRAY);
		heroesObject.AddField("Heroes", heroesJson);
		foreach(var hero in heroes) {
			heroesJson.Add(hero.ToJson());
		}
		return heroesObject;
	}

	/// <summary>
	/// Restores heroes by array position, so saved entries must be in the order ToJson writes them.
	/// A save without a "Heroes" field leaves every hero and derived value untouched.
	/// </summary>
	public void FromJson(JSONObject json) {
		if(!json.HasField("Heroes")) {
			return;
		}
		var heroesJson = json["Heroes"];
		// Loops over the five built heroes and reads the saved entry at the same index for each.
		for(int i = 0; i < heroes.Length; ++i) {
			heroes[i].FromJson(heroesJson[i]);
		}

		// Loaded purchases are not reflected in the cached values until these run. The united
		// front step may also fire onUnitedFrontChanged if the loaded value differs.
		RecalculateCriticalMultiplier();
		RecalculateCriticalChance();
		RecalculateGoldFindMultiplier();
		RecalculateUnitedFrontMultiplier();
	}

	/// <summary>
	/// Set in Awake; every static accessor reads through it, so only one Heroes component is
	/// expected to be active.
	/// </summary>
	private static Heroes instance =null;

}
