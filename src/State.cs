/// <summary>
/// Seven values: none, normal, big, small, left, right and jump.
/// </summary>
public enum State 
{
	none,
	normal,
	big,
	small,
    left,
    right,
    jump
}
