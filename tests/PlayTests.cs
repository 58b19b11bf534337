// One test for each thing the game lets a player do, played as a person plays it through the host: scene, clicks, taps, waits;
// results read from the game's objects, texts and PlayerPrefs.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each case begins with a fresh harness run, so no prefs, statics or scene state carry over from
/// an earlier case. Cases that call Play or Harness.Start twice check two runs in sequence.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Path prefixes for the menu canvas, the panel shared by pause, pass and fail, and the
    /// out-of-retries panel. Each ends in a slash, so a child name can be appended directly.
    /// </summary>
    const string Menu = "MainCanvas/", Over = "MainCanvas/GameOverUi/", Null = "MainCanvas/CountNullUi/";

    // A save on the given level (Next and max), then the menu's start button.
    static void Play(int level, params (string, object)[] prefs)
    {
        // Next and max are appended after the caller's prefs, and Harness.Start sets the pairs in
        // order, so these two win over any Next or max the caller passes.
        Harness.Start("Scenes/StartScene", prefs.Concat(new (string, object)[] { ("Next", level), ("max", level) }).ToArray());
        Do("click " + Menu + "Start_btn", "wait 1");   // the characters settle
    }

    static void Do(params string[] commands) => Harness.Run(commands);
    /// <summary>
    /// Builds the path of the pin's LenPoint under grid cell number cell. n is appended to
    /// LenPoint, as the club case does with "#2".
    /// </summary>
    static string Key(int cell, string n = "") => "GridS/grid_obj_" + cell + "/Key_obj(Clone)/LenPoint" + n;
    /// <summary>
    /// Taps, then advances the host clock by wait seconds, so the game's motion plays out before
    /// the next assertion.
    /// </summary>
    static void Tap(string path, float wait) => Do("tap " + path, "wait " + wait);
    static string Text(string path) => Harness.Get<Text>(path).text;
    /// <summary>
    /// Gives null when the Image has no sprite, as an unlocked level button has, and otherwise the
    /// sprite's name.
    /// </summary>
    static string Sprite(string path) => Harness.Get<Image>(path).sprite?.name;
    /// <summary>
    /// True when the harness finds an object at the path; hidden panels and texts are expected to
    /// be absent.
    /// </summary>
    static bool Shown(string path) => Harness.Find(path) != null;
    /// <summary>
    /// A win is the pass panel: the success text together with the Next button.
    /// </summary>
    static bool Won => Shown(Over + "successTxt") && Shown(Over + "NextBtn");
    /// <summary>
    /// A loss shows the failed text without the Next button, which is what tells it apart from a
    /// win.
    /// </summary>
    static bool Lost => Shown(Over + "failedTxt") && !Shown(Over + "NextBtn");
    static AudioSource Bgm => Harness.Get<AudioSource>("BGM_obj");
    /// <summary>
    /// World position, computed through the Transform stub's parent chain.
    /// </summary>
    static Vector3 At(string path) => Harness.Find(path).transform.position;

    /// <summary>
    /// Music and Bgm prefs of 1 mean off: both buttons show their off sprites and no music plays.
    /// IsEnglish 1 gives English labels, and the language button offers the other language as "中".
    /// </summary>
    [Fact]
    public void MenuShowsLabelsSwitchesFromPrefsAndTheBoard()
    {
        Harness.Start("Scenes/StartScene", ("Music", 1), ("Bgm", 1), ("IsEnglish", 1));
        Assert.Equal("Start", Text(Menu + "Start_btn/Text"));
        Assert.Equal("Re-challenge", Text(Menu + "ClearAll_btn/Text"));
        Assert.Equal("中", Text(Menu + "Language_btn/Text"));
        Assert.Equal("sound_off", Sprite(Menu + "Music_btn"));
        Assert.Equal("music_off", Sprite(Menu + "Bgm_btn"));
        Assert.False(Bgm.isPlaying);

        // StartScene.json: the treasure in the bottom-left cell, the player above it on a floor key
        const string player = "GridS/grid_obj_3/Player(Clone)";
        Do("wait 1");
        Assert.True(Shown("GridS/grid_obj_0/Princess(Clone)"));
        Vector3 start = At(player);
        // On the menu board a tap takes nothing: after 2 s the key is still there, the player has
        // not moved, and no engine error was logged.
        Tap(Key(3), 2);
        Assert.True(Shown(Key(3)));
        Assert.Equal(start, At(player));
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Each click flips its pref. From an empty store, Music and Bgm both become 1; the second Bgm
    /// click sets it back and the music restarts.
    /// </summary>
    [Fact]
    public void SoundAndMusicSwitchesOnMenuAndInGame()
    {
        Harness.Start();
        Assert.True(Bgm.isPlaying);
        Do("click " + Menu + "Music_btn", "click " + Menu + "Bgm_btn");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Bgm")));
        Assert.Equal(("sound_off", "music_off"), (Sprite(Menu + "Music_btn"), Sprite(Menu + "Bgm_btn")));
        Assert.False(Bgm.isPlaying);
        Do("click " + Menu + "Bgm_btn");
        Assert.True(Bgm.isPlaying);

        // level 1 won: the pass panel has the same switches
        Do("click " + Menu + "Start_btn", "click MainCanvas/Test_0/IKnow_btn", "wait 1", "tap " + Key(4), "wait 5");
        // Music, still 1 from the menu, shows as sound_off on the pass panel too, while the music
        // plays because Bgm is back to 0.
        Assert.Equal("sound_off", Sprite(Over + "Music_btn"));
        Assert.True(Bgm.isPlaying);
        Do("click " + Over + "Music_btn", "click " + Over + "Bgm_btn");
        // Worked through: Music goes from 1 to 0. Bgm went to 1 at the first menu click, to 0 at
        // the second and to 1 again here, so the pair is (0, 1) and the music stops.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Bgm")));
        Assert.Equal(("sound_on", "music_off"), (Sprite(Over + "Music_btn"), Sprite(Over + "Bgm_btn")));
        Assert.False(Bgm.isPlaying);
    }

    /// <summary>
    /// Switching language writes IsEnglish 1 and reloads the start scene, so the log holds two
    /// loads of it: the run's own start and the reload.
    /// </summary>
    [Fact]
    public void LanguageSwitchReloadsMenuAndGameTextsFollow()
    {
        Harness.Start();
        Assert.Equal("开始游戏", Text(Menu + "Start_btn/Text"));
        Do("click " + Menu + "Language_btn");
        Assert.Equal(1, PlayerPrefs.GetInt("IsEnglish"));
        Assert.Equal(2, Harness.Logs.Count(l => l == "Scene loaded: Scenes/StartScene"));
        Assert.Equal(("Start", "Level", "中"), (Text(Menu + "Start_btn/Text"), Text(Menu + "SelectLevel_btn/Text"), Text(Menu + "Language_btn/Text")));

        // The English setting carries into the level: the level title, the HUD restart label, the
        // tip's button and its English tip image.
        Do("click " + Menu + "Start_btn");
        Assert.Equal("Level 1", Text("MainCanvas/CheckPoint_Text"));
        Assert.Equal("Restart", Text("MainCanvas/ReStart_Btn/Text"));
        Assert.Equal("I know", Text("MainCanvas/Test_0/IKnow_btn/Text"));
        Assert.Equal("NoobEN", Sprite("MainCanvas/Test_0/TestImage"));
    }

    /// <summary>
    /// With Next 1 and max 3, the list stays hidden until SelectLevel is clicked. Probing btn_1 to
    /// btn_20 finds exactly nine buttons; btn_2 has no sprite and btn_4 has the locked one.
    /// </summary>
    [Fact]
    public void LevelListStartsUnlockedLevelsOnly()
    {
        const string list = Menu + "SelectList_obj/", content = list + "Content/";
        Harness.Start("Scenes/StartScene", ("Next", 1), ("max", 3));
        Assert.False(Shown(list + "Content"));
        Do("click " + Menu + "SelectLevel_btn");
        Assert.Equal(9, Enumerable.Range(1, 20).Count(i => Shown(content + "btn_" + i)));
        Assert.Equal("2", Text(content + "btn_2/Text"));
        Assert.Null(Sprite(content + "btn_2"));
        Assert.Equal("locked", Sprite(content + "btn_4"));

        // A locked button loads nothing, and Back then hides the list again.
        Do("click " + content + "btn_4");
        Assert.Equal("Scenes/StartScene", EngineHost.ActiveScene);
        Do("click " + list + "Back_btn");
        Assert.False(Shown(list + "Content"));

        // An unlocked button loads that level and saves it as Next.
        Do("click " + Menu + "SelectLevel_btn", "click " + content + "btn_3");
        Assert.Equal("Scenes/SampleScene", EngineHost.ActiveScene);
        Assert.Equal("第3关", Text("MainCanvas/CheckPoint_Text"));
        Assert.Equal(3, PlayerPrefs.GetInt("Next"));
    }

    /// <summary>
    /// A run with no prefs starts level 1. A save with Next 4 starts level 4 even though max is 5,
    /// which the hazard wall in cell 3 confirms.
    /// </summary>
    [Fact]
    public void StartLoadsTheSavedLevel()
    {
        Harness.Start();
        Do("click " + Menu + "Start_btn");
        Assert.Equal("第1关", Text("MainCanvas/CheckPoint_Text"));

        Harness.Start("Scenes/StartScene", ("Next", 4), ("max", 5));
        Do("click " + Menu + "Start_btn");
        Assert.Equal("Scenes/SampleScene", EngineHost.ActiveScene);
        Assert.Equal("第4关", Text("MainCanvas/CheckPoint_Text"));
        Assert.True(Shown("GridS/grid_obj_3/HazardWall_0(Clone)"));
    }

    /// <summary>
    /// Cancel closes the confirmation and keeps the save. Enter sets Next and max to 1 and deletes
    /// ReCount, Music and Bgm, so both switches show on again. IsEnglish is left alone, as the
    /// English Start label shows.
    /// </summary>
    [Fact]
    public void ResetClearsProgressAndSoundButKeepsLanguage()
    {
        Harness.Start("Scenes/StartScene", ("Next", 5), ("max", 5), ("ReCount", 3), ("Music", 1), ("Bgm", 1), ("IsEnglish", 1));
        Assert.False(Shown(Menu + "ClearAllTips"));
        Do("click " + Menu + "ClearAll_btn");
        Assert.Equal("Enter", Text(Menu + "ClearAllTips/ClearEnter/Text"));
        Do("click " + Menu + "ClearAllTips/ClearCancel");
        Assert.False(Shown(Menu + "ClearAllTips"));
        Assert.Equal(5, PlayerPrefs.GetInt("Next"));

        Do("click " + Menu + "ClearAll_btn", "click " + Menu + "ClearAllTips/ClearEnter");
        Assert.Equal(1, PlayerPrefs.GetInt("Next"));
        Assert.Equal(1, PlayerPrefs.GetInt("max"));
        Assert.False(PlayerPrefs.HasKey("ReCount") || PlayerPrefs.HasKey("Music") || PlayerPrefs.HasKey("Bgm"));
        Assert.Equal(("sound_on", "music_on"), (Sprite(Menu + "Music_btn"), Sprite(Menu + "Bgm_btn")));
        Assert.Equal("Start", Text(Menu + "Start_btn/Text"));
    }

    /// <summary>
    /// After Quit the host records the request, and the Start click that follows in the same batch
    /// loads no level.
    /// </summary>
    [Fact]
    public void QuitEndsTheHost()
    {
        Harness.Start();
        Do("click " + Menu + "Quit_btn", "click " + Menu + "Start_btn");
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal("Scenes/StartScene", EngineHost.ActiveScene);
    }

    [Fact]
    public void LevelLoadBuildsTheBoardFitsCameraAndSpendsARetry()
    {
        // Worked through: ReCount 12 reads 11 after the load, in the HUD and in the pref alike,
        // since each load spends one retry.
        Play(3, ("ReCount", 12));
        Assert.Equal("第3关", Text("MainCanvas/CheckPoint_Text"));
        Assert.Equal("11", Text("MainCanvas/ReCount_text"));
        Assert.Equal(11, PlayerPrefs.GetInt("ReCount"));

        // Walls, characters and keys are children of their grid cells, so these paths also check
        // which cell each one lands in.
        Assert.Equal(new Vector3(-1.5f, 0), At("GridS/grid_obj_0/wall_obj(Clone)#2"));
        foreach (string p in new[] { "0/Player(Clone)", "1/EnemyPig(Clone)", "2/Princess(Clone)", "4/EnemyPig2(Clone)", "5/Bomb(Clone)" })
            Assert.True(Shown("GridS/grid_obj_" + p), p);
        Assert.True(Shown(Key(1)) && Shown(Key(2)) && Shown(Key(4)) && Shown(Key(5)));
        Assert.Equal("位置:0,1", Text("GridS/grid_obj_1/Pos_text"));
        Assert.False(Harness.Get<Text>("GridS/grid_obj_3/Pos_text").enabled);   // the hidden right-hand column
        // At load the camera is fitted to level 3's board: orthographic size 15, centred at (3.5,
        // 0.5).
        Camera camera = Harness.Get<Camera>("Main Camera");
        Assert.Equal(15, camera.orthographicSize);
        Assert.Equal(new Vector3(3.5f, 0.5f, -10), camera.transform.position);
    }

    /// <summary>
    /// On level 7, the KEY3 pin in cell 6 leaves that cell's left edge closed, and a tap made while
    /// paused removes nothing.
    /// </summary>
    [Fact]
    public void PullingPinsOpensEdgesAndMovesCharacters()
    {
        Play(7);
        const string player = "GridS/grid_obj_4/Player(Clone)", number = "Key_obj(Clone)/";
        Tap(Key(6), 1);                    // KEY3 stays
        Assert.True(Shown(Key(6)));
        Assert.False(Harness.Get<Grid_script>("GridS/grid_obj_6").left);
        Do("click MainCanvas/Stop_Btn");
        Tap(Key(4), 1);                    // paused: not taken
        Do("click MainCanvas/Stop_Btn");
        Assert.True(Shown(Key(4)));

        Tap(Key(1), 4);                    // the gun shoots the pig
        Assert.False(Shown(Key(1)));
        Assert.True(Harness.Get<Grid_script>("GridS/grid_obj_1").left);
        Do("tap " + Key(4), "tap " + number + "LenPoint");
        Assert.Equal("2", Text(number + "ThisText"));     // taken while the player falls: no
        Do("wait 3");
        // After the fall the player rests near y = -1, compared to one decimal place.
        Assert.Equal(-1, At(player).y, 1);

        // Once the player has landed, a tap is taken: the count drops from 2 to 1 and the key
        // slides to y = 5.
        Tap(number + "LenPoint", 0.1f);
        Assert.Equal("1", Text(number + "ThisText"));
        Assert.Equal(5, At(number + "LenPoint").y, 1);
        Do("wait 5");
        Assert.True(Won);
    }

    /// <summary>
    /// Winning stops time at 0. Next loads level 2 and raises both Next and max to 2.
    /// </summary>
    [Fact]
    public void WinShowsPassPanelNextLoadsNextLevelThenAllClear()
    {
        Play(1);
        Do("click MainCanvas/Test_0/IKnow_btn", "wait 1");
        Tap(Key(4), 5);
        Assert.True(Won);
        Assert.Equal(0, Time.timeScale);
        Do("click " + Over + "NextBtn");
        Assert.Equal("第2关", Text("MainCanvas/CheckPoint_Text"));
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("Next"), PlayerPrefs.GetInt("max")));

        // Level 9 is the last: Next on its pass panel goes to the clear scene and sets max to 10.
        Play(9);
        Tap(Key(8), 3);
        Tap(Key(5), 5);                    // takes the chest key
        Tap(Key(6), 5);
        Assert.True(Won);
        Do("click " + Over + "NextBtn", "wait 0.1");
        Assert.Equal("Scenes/ClearScene", EngineHost.ActiveScene);
        Assert.Equal(10, PlayerPrefs.GetInt("max"));
    }

    /// <summary>
    /// Retries worked through: 12 saved, 11 after the load, 10 after the fail panel's restart. That
    /// restart also adds one to RestartCount and closes the panel.
    /// </summary>
    [Fact]
    public void LoseShowsFailPanelRestartSpendsRetryHomeGoesToMenu()
    {
        Play(3, ("ReCount", 12));
        Tap(Key(1), 4);                    // the pig reaches the player
        Assert.True(Lost);
        Assert.Equal(0, Time.timeScale);
        Do("click " + Over + "restartBtn");
        Assert.Equal("10", Text("MainCanvas/ReCount_text"));
        Assert.False(Shown("MainCanvas/GameOverUi"));
        Assert.Equal(1, PlayerPrefs.GetInt("RestartCount"));

        Play(2);
        Tap(Key(2), 5);                    // PEOPLE2 reaches the treasure
        Assert.True(Lost);
        // Home on the fail panel returns to the menu scene.
        Do("click " + Over + "Home_btn");
        Assert.Equal("Scenes/StartScene", EngineHost.ActiveScene);
    }

    /// <summary>
    /// A picked-up club appears as a Weapon child of the player. With it, the player beats the
    /// enemy that walks to him, and no fail panel appears.
    /// </summary>
    [Fact]
    public void EnemiesPathFindClubBeatsPirateParriesCaptainAttacks()
    {
        Play(2);
        Tap(Key(5), 3);                    // the player takes the club
        Assert.True(Shown("GridS/grid_obj_4/Player(Clone)/Weapon"));
        Tap(Key(6, "#2"), 4);              // PEOPLE comes to the player and is beaten
        Assert.False(Shown("GridS/grid_obj_6/Enemy(Clone)"));
        Assert.False(Shown("MainCanvas/GameOverUi"));

        Play(8);
        Tap(Key(1), 5);                    // the pirate parries the bullet, then walks to the player
        // The fort in cell 0 is gone after its shot, while the pirate in cell 1 survives it and
        // goes on to win.
        Assert.False(Shown("GridS/grid_obj_0/Fort(Clone)"));
        Assert.True(Shown("GridS/grid_obj_1/EnemyPriate(Clone)"));
        Assert.True(Lost);

        // A DIY level written to a temp file. Each cell lists row,column, then the bottom edge,
        // the left edge, the occupant and a final flag. Here the key on cell 1's left edge
        // separates the captain in cell 0 from the player.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[[\"0,0\",\"WALL\",\"WALL\",\"CAPTAIN\",\"NO\"],[\"0,1\",\"WALL\",\"KEY,-1.5,0,0,3\",\"PLAYER\",\"NO\"]," +
            "[\"0,2\",\"WALL\",\"WALL\",\"NPC\",\"NO\"],[\"0,3\",\"NO\",\"WALL\",\"NO\",\"YES\"]]");
        Play(1, ("DIY", file));
        Assert.False(Shown("GridS/grid_obj_0/EnemyCaptin(Clone)/Chain"));
        Tap(Key(1), 3);                    // now his ray sees the player
        Assert.True(Shown("GridS/grid_obj_0/EnemyCaptin(Clone)/Chain"));
        Assert.True(Lost);
        File.Delete(file);
    }

    /// <summary>
    /// Level 3's bomb removes both itself and the pig it lands on.
    /// </summary>
    [Fact]
    public void BombsFortsAndHazardWalls()
    {
        Play(3);
        Tap(Key(5), 3);                    // the bomb falls on the pig
        Assert.False(Shown("GridS/grid_obj_5/Bomb(Clone)") || Shown("GridS/grid_obj_1/EnemyPig(Clone)"));

        Play(7);
        Tap(Key(1), 4);                    // the one-time gun shoots the pig and is gone
        Assert.False(Shown("GridS/grid_obj_1/Fort(Clone)") || Shown("GridS/grid_obj_0/EnemyPig(Clone)"));

        Play(4);
        Do("click MainCanvas/Test_0/IKnow_btn", "wait 1");
        Tap(Key(6), 4);                    // unarmed, the hazard floor holds the player
        // Compared to whole units: the player stays at y = 2 on the hazard floor.
        Assert.Equal(2, At("GridS/grid_obj_6/Player(Clone)").y, 0);
        Play(4);
        Do("click MainCanvas/Test_0/IKnow_btn", "wait 1");
        // Tapping the wall's Switch removes its Scotch child. After the next pull, cell 3's down
        // edge is open and the level is won.
        Tap("GridS/grid_obj_3/HazardWall_0(Clone)/Switch", 0.5f);
        Assert.False(Shown("GridS/grid_obj_3/HazardWall_0(Clone)/Scotch"));
        Tap(Key(6), 6);                    // armed, it breaks under him
        Assert.True(Harness.Get<Grid_script>("GridS/grid_obj_3").down);
        Assert.True(Won);

        Play(9);                           // a chair stands in the fire; one dropped on it catches fire from it
        // The chair is placed by hand at (4.25, 7) over level 9's fire; a second later it is
        // heating.
        GameObject chair = Object.Instantiate(Resources.Load<GameObject>("bgProp/Chair"), new Vector3(4.25f, 7), Quaternion.identity);
        Do("wait 1");
        Assert.True(chair.GetComponent<bgPropChair_script>().IsHeat);
    }

    /// <summary>
    /// Pausing reuses the GameOverUi panel with neither result text, swaps the button sprite to
    /// resume and stops the music. A tap during the pause leaves the pig at x = 2.5.
    /// </summary>
    [Fact]
    public void PauseStopsTimeAndResumesWithMusic()
    {
        Play(3);
        Do("click MainCanvas/Stop_Btn");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("MainCanvas/GameOverUi") && !Shown(Over + "failedTxt") && !Shown(Over + "successTxt"));
        Assert.Equal("resume", Sprite("MainCanvas/Stop_Btn"));
        Assert.False(Bgm.isPlaying);
        Tap(Key(1), 3);
        Assert.Equal(2.5f, At("GridS/grid_obj_1/EnemyPig(Clone)").x, 1);

        // Resuming reverses each of these.
        Do("click MainCanvas/Stop_Btn");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("MainCanvas/GameOverUi"));
        Assert.Equal("pause", Sprite("MainCanvas/Stop_Btn"));
        Assert.True(Bgm.isPlaying);
    }

    [Fact]
    public void HudRestartReloadsAndSpendsThenOutOfRetries()
    {
        // ReCount 2 reads 1 after the load. The HUD restart reloads the level, which puts the
        // dropped bomb back in cell 5, and spends one more, leaving 0.
        Play(3, ("ReCount", 2), ("MaxReCount", 12));
        Assert.Equal("1", Text("MainCanvas/ReCount_text"));
        Tap(Key(5), 3);
        Do("click MainCanvas/ReStart_Btn");
        Assert.True(Shown("GridS/grid_obj_5/Bomb(Clone)"));
        Assert.Equal("0", Text("MainCanvas/ReCount_text"));
        Assert.Equal(1, PlayerPrefs.GetInt("RestartCount"));

        // A restart at 0 spends nothing: the count stays 0, and the out-of-retries panel opens as
        // a loss with time stopped.
        Do("click MainCanvas/ReStart_Btn", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("ReCount"));
        Assert.True(Shown("MainCanvas/CountNullUi"));
        Assert.True(Lost);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RetriesRefillByVideoSkipWaitAndTimeAway()
    {
        Harness.Start();
        Do("click " + Menu + "Start_btn");
        // A first start with nothing saved leaves the count at 12.
        Assert.Equal(12, PlayerPrefs.GetInt("ReCount"));

        Play(3, ("ReCount", 0), ("MaxReCount", 12));         // out of retries: the panel at load
        Assert.True(Shown("MainCanvas/CountNullUi"));
        Assert.Equal(0, Time.timeScale);
        Do("click " + Null + "LetMeSee_Btn");
        Assert.Equal("2", Text("MainCanvas/ReCount_text"));     // +3, then the load spends one
        Assert.False(Shown("MainCanvas/CountNullUi"));

        // Three restarts take the count from 2 to 1, then to 0, and the third, at 0, opens the
        // panel. The refill still arrives while the panel has time stopped.
        Do("click MainCanvas/ReStart_Btn", "click MainCanvas/ReStart_Btn", "click MainCanvas/ReStart_Btn", "wait 300");
        Assert.Equal(1, PlayerPrefs.GetInt("ReCount"));         // a refill 300 s after the count fell below 5
        Assert.EndsWith("1", Text(Null + "wait_Btn/Text"));
        // The wait button uses the refilled retry, so the HUD reads 0.
        Do("click " + Null + "wait_Btn");
        Assert.False(Shown("MainCanvas/CountNullUi"));
        Assert.Equal("0", Text("MainCanvas/ReCount_text"));

        // At 0 again, the panel's NextLevel button moves on from level 3 to level 4.
        Do("click MainCanvas/ReStart_Btn", "click " + Null + "NextLevel_Btn");
        Assert.Equal("第4关", Text("MainCanvas/CheckPoint_Text"));

        Do("focus off");
        // LastTime is a count of seconds saved at focus off. Subtracting from it makes the game
        // see that much time away at focus on; with a 300 s period, 700 s gives two whole refills.
        PlayerPrefs.SetString("LastTime", (long.Parse(PlayerPrefs.GetString("LastTime")) - 700).ToString());
        Do("focus on");                    // 700 s away: two refills
        Assert.Equal("2", Text("MainCanvas/ReCount_text"));
        Do("wait 10", "focus off");
        PlayerPrefs.SetString("LastTime", (long.Parse(PlayerPrefs.GetString("LastTime")) - 295).ToString());
        Do("focus on");                    // 295 s away with 290 s left: one refill
        Assert.Equal("3", Text("MainCanvas/ReCount_text"));
    }

    /// <summary>
    /// Level 2 counts down: the 1 s in Play plus 9 s here leave 50, and at 0.00 the level is lost.
    /// Level 6 has no timer but a pull limit of 1.
    /// </summary>
    [Fact]
    public void TimeLimitAndClickLimitFromLevelData()
    {
        Play(2);
        Assert.False(Shown("MainCanvas/ClickKeyNumber"));
        Do("wait 9");
        Assert.Equal(50, float.Parse(Text("MainCanvas/Timer_obj")), 0);
        Do("wait 50.1");
        Assert.Equal("0.00", Text("MainCanvas/Timer_obj"));
        Assert.True(Lost);

        Play(6);
        Do("click MainCanvas/Test_0/IKnow_btn", "wait 1");
        Assert.False(Shown("MainCanvas/Timer_obj"));
        Assert.Equal("1", Text("MainCanvas/ClickKeyNumber/ClickKeyNumberText"));
        Tap(Key(6), 4);
        Assert.Equal("0", Text("MainCanvas/ClickKeyNumber/ClickKeyNumberText"));
        Tap(Key(2), 0.1f);                 // one pull more than the limit
        Assert.True(Shown(Key(2)));
        Assert.True(Lost);
    }

    [Fact]
    public void TipFreezesTimeUntilIKnow()
    {
        Play(1);
        Assert.True(Shown("MainCanvas/Test_0"));
        Assert.Equal("NoobCH", Sprite("MainCanvas/Test_0/TestImage"));
        Assert.Equal(0, Time.timeScale);
        Do("wait 1");
        Assert.True(Shown("MainCanvas/Test_0"));
        Do("click MainCanvas/Test_0/IKnow_btn", "wait 0.3");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("MainCanvas/Test_0"));

        Play(2);
        Assert.False(Shown("MainCanvas/Test_0"));
    }

    /// <summary>
    /// The clear scene shows RestartCount as "X3" once, then deletes it and sets Clear to 1. A run
    /// with no count saved hides the count.
    /// </summary>
    [Fact]
    public void AllClearShowsTextsAndRestartCountOnce()
    {
        Harness.Start("Scenes/ClearScene", ("RestartCount", 3));
        Assert.Equal("完全通关", Text("MainCanvas/Text1"));
        Assert.Equal("完全通关", Text("MainCanvas/Text2"));
        Assert.Equal("X3", Text("MainCanvas/Count/RestartCountText"));
        Assert.False(PlayerPrefs.HasKey("RestartCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("Clear"));
        Do("click MainCanvas/BackMenu_btn");
        Assert.Equal("Scenes/StartScene", EngineHost.ActiveScene);

        Harness.Start("Scenes/ClearScene");
        Assert.False(Shown("MainCanvas/Count"));
    }

    /// <summary>
    /// The DIY path replaces the level's board with the file's three cells, so no cell 3 is built.
    /// The count reads 12 rather than 7 less one.
    /// </summary>
    [Fact]
    public void DiyLevelIsReadFromTheSavedPath()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[[\"0,0\",\"WALL\",\"WALL\",\"PLAYER\",\"NO\"],[\"0,1\",\"WALL\",\"KEY,-1.5,0,0,3\",\"NPC\",\"NO\"]," +
            "[\"0,2\",\"NO\",\"WALL\",\"NO\",\"YES\"]]");
        Play(3, ("DIY", file), ("ReCount", 7));
        Assert.True(Shown("GridS/grid_obj_0/Player(Clone)") && Shown("GridS/grid_obj_1/Princess(Clone)"));
        Assert.False(Shown("GridS/grid_obj_3"));
        Assert.Equal(12, PlayerPrefs.GetInt("ReCount"));
        Tap(Key(1), 5);
        Assert.True(Won);
        File.Delete(file);
    }

    [Fact]
    public void BackgroundMusicIsOneOfTwoAndRestartsAfterStopping()
    {
        Play(3);
        var clips = new System.Collections.Generic.HashSet<string>();
        // Six HUD restarts collect clip names, and the collected set must be exactly the two
        // clips.
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Bgm.isPlaying);
            clips.Add(Bgm.clip.name);
            Do("click MainCanvas/ReStart_Btn");
        }
        Assert.Equal(new[] { "202067new", "202067speedup" }, clips.OrderBy(c => c));

        // After the clip stops, the music is still silent at 2.1 s and playing again by 2.2 s,
        // checked twice.
        for (int i = 0; i < 2; i++)
        {
            Bgm.Stop();                    // the clip ends (the stand-in's clips never end by themselves)
            Do("wait 2.1");
            Assert.False(Bgm.isPlaying);
            Do("wait 0.1");
            Assert.True(Bgm.isPlaying);
        }
    }

    /// <summary>
    /// The ads object survives scene loads as the same instance, only one AdsController exists
    /// among the scene objects, and the reward video is requested once per run.
    /// </summary>
    [Fact]
    public void OneAdsControllerKeptAcrossLoadsAsksForAVideo()
    {
        Harness.Start();
        GameObject ads = Harness.Find("DontDestroyObj(Clone)");
        Assert.NotNull(ads.GetComponent<AdsController>());
        Assert.Single(Harness.Logs, "OnRewardVideoAdLoad");
        Do("click " + Menu + "Start_btn", "click MainCanvas/ReStart_Btn");
        Assert.Same(ads, Harness.Find("DontDestroyObj(Clone)"));
        Assert.Single(EngineHost.SceneObjects, g => g.GetComponent<AdsController>() != null);
        Assert.Single(Harness.Logs, "OnRewardVideoAdLoad");
    }
}
