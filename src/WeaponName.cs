/// <summary>
/// Weapon kinds that the pickups tell apart.
/// </summary>
public enum WeaponName {
	HAND_GUN
}
