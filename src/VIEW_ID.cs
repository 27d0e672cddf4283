/// <summary>
/// The ids of the scene's views, as UIManager.ShowView takes them and UIManager.CurrentView
/// reports them. GameEngine.OnGUI reads them for the back key: the main menu quits, the game
/// pauses, the others return to the main menu.
/// </summary>
public class VIEW_ID
{
	public const int VIEW_ID_MAIN_MENU = 1;
	public const int VIEW_ID_GAME = 2;
	public const int VIEW_ID_LEVEL_UP = 3;
	public const int VIEW_ID_MAIN_WORLD = 4;
	public const int VIEW_ID_STAGE_PANEL_2 = 5;
	public const int VIEW_ID_PURCHASE_CORNS = 6;
	public const int VIEW_ID_ABOUT = 7;
}
