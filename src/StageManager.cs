/*
 * Holds one shared grid of cell codes for the active stage and answers per-cell queries against
 * it. ReInitStageData, GotoStage and GotoNextStage set the stage number, pick the row count from
 * it and have StageData fill the grid and the limits, storing the returned wall count. Codes read
 * here are 0 blank, 1 wall, 2 gold, 3 chain and 4 broken chain. Setting a cell to gold rescans the
 * grid and notifies GameEngine once only walls and gold remain.
 */
using UnityEngine;


public class StageManager
{
    public const int STAGE_PLAY_MODE_TIME       = 1; // 限时模式
    public const int STAGE_PLAY_MODE_STEP       = 2; // 限步模式

    static StageManager _instance;

    int row;    // 行
    int colum;   // 列
    int _currentStage;
    /// <summary>
    /// Allocated once at 10x10 and refilled on each stage load; the bounds checks use row and colum
    /// rather than the array size, so both must stay at or below 10.
    /// </summary>
    int[,] _stageData;
    int timeLimit;
    int stepLimit;
    int playMode;	// 游戏模式
    int wallNum;

    private StageManager()
    {
        _currentStage = 1;
        _stageData = new int[10, 10];

        // GameEngine must already exist before the first GetInstance call; colum is never updated
        // after this.
        row = GameEngine.GetInstance().row;
        colum = GameEngine.GetInstance().colum;
    }

    public static StageManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StageManager();
        }

        return _instance;
    }

    /// <summary>
    /// Loads stage s without saving it to UserManager and returns the count of non-wall cells,
    /// using GameEngine's dimensions rather than the row just computed: an 8x8 engine grid with 10
    /// walls gives 54.
    /// </summary>
    public int ReInitStageData(int s)
    {
        _currentStage = s;

        row = GetStageRow(s);

        wallNum = StageData.GetStageData (_currentStage, _stageData, out timeLimit, out stepLimit);

        return ( GameEngine.GetInstance().row * GameEngine.GetInstance().colum - wallNum );
    }

    /// <summary>
    /// Same load as ReInitStageData but also persists the stage number through UserManager.
    /// </summary>
    public void GotoStage(int stage)
    {
        _currentStage = stage;

        Debug.Log ("PPPPPPPPPPPPPPPPPPPPPPP 1");
        row = GetStageRow(stage);

        // 保存当前小关卡
        UserManager.GetInstance().Stage = _currentStage;

        wallNum = StageData.GetStageData (_currentStage, _stageData, out timeLimit, out stepLimit);
    }

    public void GotoNextStage()
    {
        // Advances by one with no upper bound check before loading.
        _currentStage++;    

        Debug.Log ("PPPPPPPPPPPPPPPPPPPPPPP 2");
        row = GetStageRow(_currentStage);

        // 保存当前小关卡
        UserManager.GetInstance().Stage = _currentStage;

        wallNum = StageData.GetStageData (_currentStage, _stageData, out timeLimit, out stepLimit);
    } 

    public int	WallBlockNum{
        get{
            return wallNum;
        }
    }

    public int CurrentStage
    {
        get
        {
            return _currentStage;
        }
    }

    //--------------------------------------------------------------------------------
    //背景块属性

    //是不是墙
    public bool BackgroundBlockWall(int x, int y)
    {
        // Coordinates outside the active rows or columns report false, so edge neighbours never
        // count as walls.
        if (x < 0 || x >= row)
        {
            return false;
        }

        if (y < 0 || y >= colum)
        {
            return false;
        }

        return (_stageData[x, y] == 1);
    }

    //是不是金块?
    public bool BackgroundBlockGold(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }

        if (y < 0 || y >= colum)
        {
            return false;
        }

        return (_stageData[x, y] == 2);
    }

    public void SetBackgroundGold(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }

        if (y < 0 || y >= colum)
        {
            return;
        }

        _stageData[x, y] = 2;

        // The full scan runs on every gold placement, so GameVictoryPending fires from the call
        // that fills the last non-wall cell.
        if (CheckVictory())
        {
            GameEngine.GetInstance().GameVictoryPending ();
        }
    }

    /// <summary>
    /// Stops at the first cell that is neither gold nor wall, so any blank, chain or broken chain
    /// cell blocks victory; only the first row by colum cells are scanned.
    /// </summary>
    bool CheckVictory()
    {
        for (int i=0; i<row; i++) {
            for (int j=0; j<colum; j++) {
                if (_stageData [i, j] != 2 && _stageData [i, j] != 1) {
                    return false;
                }
            }
        }

        return true;
    }

    public void SetBackgroundChain1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }

        if (y < 0 || y >= colum)
        {
            return;
        }

        _stageData[x, y] = 3;
    }

    public void SetBackgroundBlank(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }

        if (y < 0 || y >= colum)
        {
            return;
        }

        _stageData[x, y] = 0;
    }

    //是不是空?
    public bool BackgroundBlockBlank(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }

        if (y < 0 || y >= colum)
        {
            return false;
        }

        return (_stageData[x, y] == 0);
    }

    //是不是桥?
    public bool BackgroundBlockChain(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }

        if (y < 0 || y >= colum)
        {
            return false;
        }

        return (_stageData[x, y] == 3);
    }

    //是不是断裂的桥?
    public bool BackgroundBlockDChain(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }

        if (y < 0 || y >= colum)
        {
            return false;
        }

        return (_stageData[x, y] == 4);
    }
    // =================================

    /// <summary>
    /// 生成当前关卡的游戏模式
    /// </summary>
    /// 
    public void GeneratePlayMode()
    {
        int giftPlanet = (UserManager.GetInstance ().Stage - 1) / StagePanel.GetInstance ()._stageNumPerPlanet + 1;

        playMode = Random.Range(1, 3);
        playMode =  1;
        if (playMode == 1) {
            playMode = StageManager.STAGE_PLAY_MODE_TIME;
        } else {
            playMode = StageManager.STAGE_PLAY_MODE_STEP;
        }

        Debug.Log ("GeneratePlayMode YYYYYYYYYYY playmode=" + playMode);
    }
    /// <summary>
    /// Returns whatever GeneratePlayMode last stored; before that call it is 0, so neither
    /// IsTimePlayMode nor IsStepPlayMode is true.
    /// </summary>
    public int GetStagePlayMode()
    {
        return playMode;
    }

    // 是不是时限的游戏模式，
    public bool IsTimePlayMode()
    {
        return (GetStagePlayMode() == STAGE_PLAY_MODE_TIME);
    }
    // 是不是限步数的游戏模式
    public bool IsStepPlayMode()
    {
        return (GetStagePlayMode() == STAGE_PLAY_MODE_STEP);
    }
    /// <summary>
    /// 关卡时限
    /// </summary>
    /// <returns></returns>
    public int StageTimeLimit()
    {
        // Tiered by the saved stage, not by the timeLimit loaded from StageData: with 20 stages
        // per planet, stage 25 falls in the second tier and gets 150, and stage 61 or above gets
        // 210.
        if (UserManager.GetInstance ().Stage <= StagePanel.STAGE_NUM_PER_PLANET ) {
            return 120;
        } else if (UserManager.GetInstance ().Stage <= StagePanel.STAGE_NUM_PER_PLANET * 2 ) {
            return 150;
        } else if (UserManager.GetInstance ().Stage <= StagePanel.STAGE_NUM_PER_PLANET * 3 ) {
            return 180;
        } else { 
            return 210;
        }
    }
    /// <summary>
    /// 关卡步数限制
    /// </summary>
    /// <returns></returns>
    public int StageStepLimit()
    {
        // Value written by the most recent stage load.
        return stepLimit;
    }

    public int GetStageRow(int s)
    {
        // Stages up to 70 use 8 rows and later ones 9, so stage 70 gives 8 and 71 gives 9.
        if (s <= 70) {
            return 8;
        }
        else
        {
            return 9;
        }
    }

    /// <summary>
    /// Same rule applied to the saved stage, which can differ from _currentStage after
    /// ReInitStageData.
    /// </summary>
    public int GetStageRow()
    {
        if (UserManager.GetInstance ().Stage <= 70) {
            return 8;
        }
        else
        {
            return 9;
        }
    }
}
