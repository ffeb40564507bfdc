/// <summary>
/// Names each screen state the interface can be in, None through Loose.
/// </summary>
public enum InterfaceMode 
{
	None, 
	MainMenu, 
	Settings, 
	LevelSelect, 
	MultiplayerSelect, 
	Lobby, 
	Game, 
	GameMenu, 
	Win,
	Loose
}
