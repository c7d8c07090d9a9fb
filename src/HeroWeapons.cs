/*
 * Stores the configured weapon definitions and returns one per WeaponType, using the enum's
 * integer value as the array index, so weapons must follow enum order.
 */
using UnityEngine;

public class HeroWeapons : MonoBehaviour
{
  public enum WeaponType
  {
    Pistol,
    FlakCannon,
    SpreadRifle,
    RocketLauncher,
    ParticleBall
  }

  [System.Serializable]
  public class Weapon
  {
    public WeaponType weaponType;
    public Color color;
    public Sprite sprite;
    public string description;
    public Sprite weaponSprite;
  }

  public Weapon[] weapons;
  
  public Weapon GetWeapon(WeaponType weaponType)
  {
    return weapons[(int)weaponType];
  }
}
