/// <summary>
/// Cartridges in Object_Projectile's ammunition table; custom keeps the projectile's own velocity.
/// </summary>
public enum AmmunitionType
{
	custom, _22lr, _38special, _45acp, _9x19, _357magnum, _762x39, _223remington, _545x39, _556x45, _762x51
}
