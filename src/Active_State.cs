/// <summary>
/// none is the zero value, so an unset field reads as none.
/// </summary>
public enum Active_State
{
	none,
	main_menu,
	game_over,
	shop,
	skins
}
