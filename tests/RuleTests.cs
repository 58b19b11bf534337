// The rules the game rests on, one level below tests/PlayTests.cs: path finding, edge flags, pulls, retries,
// the pass panel's Next, the level list and the language, each driven on a scene loaded through the harness.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    // Plays a level of the test's own, written to a file named by the "DIY" pref (cells in '' quotes).
    static void Play(string cells)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[" + cells.Replace('\'', '"') + "]");
        Harness.Start("Scenes/SampleScene", ("DIY", file));
        File.Delete(file);
    }

    static Grid_script Cell(int col, int row) => MainCamera_script.Instance.mapDic[new Vector2(col, row)];

    static string Text(string path) => Harness.Get<Text>(path).text;

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    // Row 1: a walled-in cell, a cell with an open floor, an open cell on its right; row 0: three open cells.
    const string Board =
        "['0,0','WALL','WALL','NO','NO'],['0,1','WALL','NO','NO','NO'],['0,2','WALL','NO','NO','NO'],['0,3','NO','WALL','NO','YES']," +
        "['1,0','WALL','WALL','NO','NO'],['1,1','NO','WALL','NO','NO'],['1,2','WALL','NO','NO','NO'],['1,3','NO','WALL','NO','YES']";

    [Theory]
    [InlineData(0, 0, 2, 0, "Right,Right")]
    [InlineData(2, 1, 0, 0, "Left,Down,Left")] // falls through the open floor on the way
    [InlineData(1, 1, 2, 1, "none")]           // an open floor comes first: the open right edge is not taken
    [InlineData(0, 0, 1, 1, "none")]           // no way up: every cell of row 0 tried
    public void AStarFindsTheRouteFallingFirst(int col, int row, int toCol, int toRow, string route)
    {
        Play(Board);
        var map = MainCamera_script.Instance.mapDic;
        var steps = new AStar(new SearchNode(Cell(col, row)), new SearchNode(Cell(toCol, toRow)), map).StartAI();
        Assert.Equal(route, steps == null ? "none" : string.Join(",", steps));
    }

    // The flags InitData leaves, read at load before any physics step (so before the keys' trigger axes).
    [Theory]
    [InlineData("WALL", "NO", "down")]
    [InlineData("NO", "WALL", "left")]
    [InlineData("NO", "HAZARDWALL,false", "left")]
    [InlineData("SHANKEHAZARDWALL,true", "NO", "down")]
    [InlineData("NO", "KEY,-1.5,0,0,3", "left")]
    [InlineData("KEY,0,-2,90,3", "NO", "down")]
    [InlineData("KEY2,0,-2,270,2", "NO", "down")]
    [InlineData("NO", "KEY3,-1.5,0,0,3", "left")]
    [InlineData("NO", "NO", "")]
    public void InitDataClosesTheEdgesOfWallsAndKeys(string bottom, string left, string closed)
    {
        Play("['0,0','WALL','WALL','NO','NO'],['0,1','WALL','WALL','NO','NO'],['0,2','WALL','WALL','NO','NO'],['0,3','NO','WALL','NO','YES']," +
             $"['1,0','WALL','WALL','NO','NO'],['1,1','{bottom}','{left}','NO','NO'],['1,2','WALL','NO','NO','NO'],['1,3','NO','WALL','NO','YES']");
        Grid_script cell = Cell(1, 1), before = Cell(0, 1);
        Assert.Equal(closed != "down", cell.down);
        Assert.Equal(closed != "left", cell.left);
        Assert.Equal(closed != "left", before.right);
    }

    // The player at (0,0) behind key A, the treasure at (2,0); the key under test closes an edge of (1,1), away
    // from everyone, so that pulling it moves nobody.
    static void KeyLevel(string bottom, string left)
    {
        Play("['0,0','WALL','WALL','PLAYER','NO'],['0,1','WALL','KEY,-1.5,0,0,3','NO','NO'],['0,2','WALL','NO','NPC','NO'],['0,3','NO','WALL','NO','YES']," +
             $"['1,0','WALL','WALL','NO','NO'],['1,1','{bottom}','{left}','NO','NO'],['1,2','WALL','WALL','NO','NO'],['1,3','NO','WALL','NO','YES']");
        Harness.Run("wait 1");   // the characters land and plan
    }

    const string Key = "GridS/grid_obj_5/Key_obj(Clone)", KeyA = "GridS/grid_obj_1/Key_obj(Clone)/LenPoint";

    [Theory]
    [InlineData("WALL", "KEY,-1.5,0,0,3")]
    [InlineData("WALL", "KEY,-1.5,0,180,3")]
    [InlineData("KEY,0,-2,90,3", "WALL")]
    [InlineData("KEY,0,-2,270,3", "WALL")]
    public void PullingAKeyOpensTheEdgeItClosed(string bottom, string left)
    {
        KeyLevel(bottom, left);
        bool leftKey = left.StartsWith("KEY");
        Assert.False(leftKey ? Cell(1, 1).left || Cell(0, 1).right : Cell(1, 1).down);
        Harness.Run("tap " + Key + "/LenPoint");   // read before the pin's trigger leaves the cell
        Assert.True(Harness.Get<Key_script>(Key).IsPullOut);
        Assert.True(leftKey ? Cell(1, 1).left && Cell(0, 1).right && !Cell(1, 1).down : Cell(1, 1).down && !Cell(1, 1).left);
        Harness.Run("wait 0.5");
        Assert.Null(Harness.Find(Key));
    }

    [Theory]
    [InlineData("WALL", "KEY2,-1.5,0,0,2", 0, 5)]
    [InlineData("WALL", "KEY2,-1.5,0,180,2", 0, -5)]
    [InlineData("KEY2,0,-2,90,2", "WALL", -4, 0)]
    [InlineData("KEY2,0,-2,270,2", "WALL", 4, 0)]
    public void ANumberKeySlidesOnAndCountsDownThenGoes(string bottom, string left, float dx, float dy)
    {
        KeyLevel(bottom, left);
        Key_script key = Harness.Get<Key_script>("Key_obj(Clone)");
        Vector3 at = key.transform.position;
        Harness.Run("tap Key_obj(Clone)/LenPoint");
        Assert.Equal("1", key.ThisText.text);
        Assert.Equal(at + new Vector3(dx, dy, 0), key.transform.position);
        Harness.Run("wait 1", "tap Key_obj(Clone)/LenPoint");
        Assert.False(Harness.Get<BoxCollider2D>("Key_obj(Clone)/LenPoint").enabled);
        Harness.Run("wait 0.5");
        Assert.Null(Harness.Find("Key_obj(Clone)"));
    }

    [Fact]
    public void NoPullIsTakenWhileThePlayerStillWalks()
    {
        KeyLevel("WALL", "KEY,-1.5,0,0,3");
        Harness.Run("tap " + KeyA, "wait 1.5", "tap " + Key + "/LenPoint");   // past the first 0.5 s
        Assert.True(Harness.Find("GridS/grid_obj_0/Player(Clone)").transform.position.x > 1);
        Assert.False(Harness.Get<Key_script>(Key).IsPullOut);
        Assert.False(Cell(1, 1).left);
    }

    // A load of level 3 (max 3, so retries count) with the given "ReCount" (-1: none saved).
    static void Load(int reCount)
    {
        if (reCount < 0) Harness.Start("Scenes/SampleScene", ("Next", 3), ("max", 3));
        else Harness.Start("Scenes/SampleScene", ("Next", 3), ("max", 3), ("ReCount", reCount));
    }

    static float Due => ReCTimer_script.ReCTimer - Time.realtimeSinceStartup;

    [Theory]
    [InlineData(-1, 11)] // a new count of 12, less the load
    [InlineData(5, 4)]   // below 5 now: the refill countdown starts
    [InlineData(0, 0)]   // none left: the out-of-retries panel, time stopped
    public void ALoadSpendsOneRetry(int reCount, int left)
    {
        Load(reCount);
        Assert.Equal(left, Pref("ReCount"));
        Assert.Equal(left.ToString(), Text("MainCanvas/ReCount_text"));
        Assert.Equal(left == 0, Harness.Find("MainCanvas/CountNullUi") != null);
        Assert.Equal(left == 0 ? 0 : 1, Time.timeScale);
        Assert.Equal(left == 4, ReCTimer_script.IsStartRevert);
        if (left == 4) Assert.InRange(Due, 299f, 300f);
    }

    [Fact]
    public void ARetryReturnsEvery300SecondsUpToFive()
    {
        Load(5);
        Harness.Run("click MainCanvas/Stop_Btn", "wait 100", "click MainCanvas/ReStart_Btn", "click MainCanvas/Stop_Btn");
        Assert.Equal(3, Pref("ReCount"));
        Assert.InRange(Due, 199f, 200f);   // a reload keeps the running countdown
        Harness.Run("wait 201");
        Assert.Equal(4, Pref("ReCount"));
        Assert.Equal("4", Text("MainCanvas/ReCount_text"));
        Harness.Run("wait 298");
        Assert.Equal(4, Pref("ReCount"));
        Harness.Run("wait 2");
        Assert.Equal(5, Pref("ReCount"));
        Assert.False(ReCTimer_script.IsStartRevert);
    }

    static long Now => (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L;

    [Theory]
    [InlineData(100, 2, 3)]  // less than a period away: no retry yet, the countdown shortened by the time away
    [InlineData(3000, 5, 5)] // far longer: one a period up to 5, the leave time cleared; the countdown adds none
    public void ComingBackCountsTheTimeAway(int away, int count, int later)
    {
        Load(3);
        PlayerPrefs.SetString("LastTime", (Now - away).ToString());
        PlayerPrefs.SetFloat("LastTimer", 250);
        Harness.Run("focus on");
        Assert.Equal(count, Pref("ReCount"));
        Assert.Equal(away < 300, PlayerPrefs.GetString("LastTime") != "");
        if (away < 300) Assert.InRange(Due, 140f, 201f);
        Harness.Run("click MainCanvas/Stop_Btn", "wait 301");
        Assert.Equal(later, Pref("ReCount"));
    }

    [Fact]
    public void LeavingKeepsTheFirstLeaveTime()
    {
        Load(3);
        Harness.Run("click MainCanvas/Stop_Btn", "wait 10", "focus off");
        string left = (long.Parse(PlayerPrefs.GetString("LastTime")) - 50).ToString();
        PlayerPrefs.SetString("LastTime", left);   // 50 s away
        Harness.Run("focus on", "wait 10", "focus off");
        Assert.Equal(left, PlayerPrefs.GetString("LastTime"));
        Assert.InRange(PlayerPrefs.GetFloat("LastTimer"), 289f, 291f);
    }

    [Theory]
    [InlineData(3, 6, 0, 6, "Scenes/SampleScene")] // below max: max stays
    [InlineData(3, 3, 1, 3, "Scenes/SampleScene")] // replaying after the all clear: max stays
    [InlineData(9, 9, 0, 10, "Scenes/ClearScene")] // past the last level
    public void NextRaisesMaxAndCostsNoRetry(int next, int max, int clear, int newMax, string scene)
    {
        Harness.Start("Scenes/SampleScene", ("Next", next), ("max", max), ("Clear", clear), ("ReCount", 8));
        GameController.Instance.Pass();   // as the player reaching the treasure does
        Harness.Run("wait 2", "click MainCanvas/GameOverUi/NextBtn");
        Assert.Equal(scene, EngineHost.ActiveScene);
        Assert.Equal((scene == "Scenes/ClearScene" ? 1 : next + 1, newMax, 7), (Pref("Next"), Pref("max"), Pref("ReCount")));
        Assert.Equal(scene == "Scenes/ClearScene" ? 1 : clear, Pref("Clear"));
    }

    [Theory]
    [InlineData(3, 2, 2, false, true)] // the current level, below max: highlighted only
    [InlineData(0, 4, 4, true, true)]  // no max saved: the saved Next counts as reached
    [InlineData(0, 4, 5, true, false)]
    public void TheLevelListMarksAndLocks(int max, int next, int level, bool marked, bool loads)
    {
        Harness.Start("Scenes/StartScene", ("Next", next), ("max", max));
        Harness.Run("click MainCanvas/SelectLevel_btn");
        Image btn = Harness.Get<Image>("MainCanvas/SelectList_obj/Content/btn_" + level);
        Assert.Equal(marked, btn.sprite?.name == "locked");
        Assert.Equal(level == next ? new Color(1, 0.78f, 0, 1) : Color.white, btn.color);
        Harness.Run("click MainCanvas/SelectList_obj/Content/btn_" + level);
        Assert.Equal(loads ? "Scenes/SampleScene" : "Scenes/StartScene", EngineHost.ActiveScene);
        Assert.Equal(loads ? level : next, Pref("Next"));
    }

    [Fact]
    public void SwitchingBackToChineseReachesTheGame()
    {
        Harness.Start("Scenes/StartScene", ("IsEnglish", 1), ("Next", 3), ("max", 3));
        Harness.Run("click MainCanvas/Language_btn");
        Assert.Equal(0, Pref("IsEnglish"));
        Assert.Equal(("开始游戏", "EN"), (Text("MainCanvas/Start_btn/Text"), Text("MainCanvas/Language_btn/Text")));
        Harness.Run("click MainCanvas/Start_btn", "click MainCanvas/Stop_Btn");
        Assert.Equal(("第3关", "重玩"), (Text("MainCanvas/CheckPoint_Text"), Text("MainCanvas/ReStart_Btn/Text")));
        Assert.Equal(("重新开始", "返回首页"), (Text("MainCanvas/GameOverUi/restartBtn/Text"), Text("MainCanvas/GameOverUi/Home_btn/Text")));
    }
}
