/// <summary>
/// Holds a rectangle's bounds as separate minimum and maximum x and y values.
/// </summary>
public struct CurrectSafeArea
{
	public float xMin;
	public float yMin;
	public float xMax;
	public float yMax;
}
