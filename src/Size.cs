/// <summary>
/// Holds two values, One and Two, and nothing else.
/// </summary>
public enum Size 
{
	One,
	Two
}
