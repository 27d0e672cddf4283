using UnityEngine;

/// <summary>
/// The stage layouts, in StageManager's cell codes: 0 glass, 1 wall, 2 gold, 3 chain, 4 double
/// chain. Stage 1 is all glass (the tutorial); stages 2 and later take the layouts below in turn,
/// starting over past the end of the table.
/// </summary>
public class StageData
{
	private const int COLUMNS = 8;
	private const int LAYOUT_ROWS = 8;

	/// <summary>
	/// Each layout is drawn as the board is seen: the first line is the top row (row 7) and the
	/// last line the bottom row (row 0). Obstacles sit in the lower rows, where the falling jewels
	/// refill around them. A stage with 9 rows gets an extra row of glass on top.
	/// </summary>
	private static string[][] LAYOUTS = {
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"10000001"},
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00333300"},
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"10000001",
			"11000011"},
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"33444433"},
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"30000003",
			"11333311"},
		new string[] {
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"00000000",
			"33000033",
			"44111144"}
	};

	/// <summary>
	/// Moves allowed for each layout above, in the same order.
	/// </summary>
	private static int[] LAYOUT_STEPS = {30, 32, 30, 36, 34, 40};

	private const int TUTORIAL_STEPS = 30;

	/// <summary>
	/// Fills data[row, colum] with the stage's layout for its rows (StageManager.GetStageRow: 8
	/// up to stage 70, then 9) by 8 columns, clears the rest of the array, sets the time limit
	/// (120 seconds on the first planet, 30 more on each of the next three) and the step limit,
	/// and returns the number of wall cells.
	/// </summary>
	public static int GetStageData(int stage, int[,] data, out int timeLimit, out int stepLimit)
	{
		int rows = (stage <= 70) ? 8 : 9;

		for(int i = 0; i < data.GetLength(0); i++)
		{
			for(int j = 0; j < data.GetLength(1); j++)
			{
				data[i, j] = 0;
			}
		}

		int planet = (stage - 1) / StagePanel.STAGE_NUM_PER_PLANET;
		if(planet < 0)
		{
			planet = 0;
		}
		if(planet > 3)
		{
			planet = 3;
		}
		timeLimit = 120 + 30 * planet;

		// The tutorial stage: every cell glass.
		if(stage <= 1)
		{
			stepLimit = TUTORIAL_STEPS;
			Debug.Log("GetStageData  stage=" + stage + " tutorial  rows=" + rows + " walls=0");
			return 0;
		}

		int index = (stage - 2) % LAYOUTS.Length;
		string[] layout = LAYOUTS[index];
		stepLimit = LAYOUT_STEPS[index];

		int walls = 0;
		for(int i = 0; i < LAYOUT_ROWS; i++)
		{
			// Line 0 of the drawing is the top row.
			string line = layout[LAYOUT_ROWS - 1 - i];
			for(int j = 0; j < COLUMNS; j++)
			{
				data[i, j] = line[j] - '0';
				if(data[i, j] == 1)
				{
					walls++;
				}
			}
		}

		Debug.Log("GetStageData  stage=" + stage + " layout=" + index + " rows=" + rows + " walls=" + walls);
		return walls;
	}
}
