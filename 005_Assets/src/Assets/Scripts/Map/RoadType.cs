/// <summary>
/// Type of road. Vertical or Horizontal.
/// </summary>
public enum RoadType
{
	/// <summary>
	/// Horizontal road. Road between Left and Right castles
	/// </summary>
	Horizontal,

	/// <summary>
	/// Vertical road. Road between Top and Down castles.
	/// </summary>
	Vertical
}
