/// <summary>
/// Whether damage hits one target or splashes; Single is the default value.
/// </summary>
public enum DamageType
{
    Single,
    Splash
}
