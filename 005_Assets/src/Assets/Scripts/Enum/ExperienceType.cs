/// <summary>
/// Enum which describes, where was gained experience
/// </summary>
public enum ExperienceType
{
	None = 0,
	Mission,
	Quest,
	Raid,
    Solo
}
