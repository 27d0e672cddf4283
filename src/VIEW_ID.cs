/// <summary>
/// The ids of the scene's views, as UIManager.ShowView takes them and UIManager.CurrentView
/// reports them. GameEngine.OnGUI reads the same numbers for the back key: 1 quits, 2 pauses, 3 to
/// 7 return to 1.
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
