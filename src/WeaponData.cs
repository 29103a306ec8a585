// The number is the weapon's index in the save ("Weapon"+i+"Count").
public enum WeaponType
{
    Boots,
    Bat,
    Chain,
    Cactus
}

/// <summary>
/// The weapon chosen for the race.
/// </summary>
[System.Serializable]
public class WeaponData
{
    public int weaponIndex;
}

public class WeaponSaveData
{
    public int weaponCount;
}
