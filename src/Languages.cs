/*
 * Supplies every UI string in Chinese or English. The language is picked once in Awake from the
 * "IsEnglish" PlayerPrefs key, and each property or TestMin returns the text for the current value
 * of language. Other scripts reach it through UnitySingleton, so it must sit on the object that
 * UnitySingleton finds. Because language is public, changing it at runtime changes what every
 * later getter returns; text already placed in UI elements stays as it was.
 */
using UnityEngine;

public class Languages : UnitySingleton<Languages>
{
    /// <summary>
    /// Only Chinese is tested in the getters; any other value gets the English text.
    /// </summary>
    public Language language;

    private void Awake()
    {
        // A missing key reads as 0, so Chinese is the default until "IsEnglish" is set to a
        // non-zero value.
        if(PlayerPrefs.GetInt("IsEnglish") == 0) {
            language = Language.Chinese;
        } else {
            language = Language.English;
        }
    }

    #region ch
    /// <summary>
    /// These Chinese texts pair one-to-one with the en_ fields below through the public properties.
    /// </summary>
    private string ch_Start = "开始游戏";
    private string ch_SelectLevel = "选择关卡";
    private string ch_Quit = "退出游戏";
    private string ch_Restart = "重玩";
    private string ch_GGRestart = "重新开始";
    private string ch_BackMenu = "返回首页";
    private string ch_LevelLeft = "第";
    private string ch_LevelRight = "关";
    private string ch_Pass = "成功";
    private string ch_Failed = "失败";
    private string ch_Next = "下一关";
    private string ch_AllPass = "完全通关";
    private string ch_Tips1 = "点击此处开启";
    private string ch_CountNullTxt = "重玩次数用尽\n你可以选择";
    private string ch_CountNullTxtFall = "视频未加载,请检测网络状态并稍等片刻后重试";
    private string ch_LetMeSee = "观看视频(快速回复)";
    private string ch_wait = "返回首页";
    /// <summary>
    /// CountNullUI_script appends the stored replay count directly after this text, so it ends with
    /// a full-width colon and no trailing space.
    /// </summary>
    private string ch_wait2 = "继续游戏 已回复：";
    private string ch_reChallenge = "重新挑战";
    private string ch_Enter = "确定";
    private string ch_Cancel = "取消";
    private string ch_ClearAllTips = "选择重新挑战会清空所有记录!!!";
    private string ch_CloseAdsTips = "请等待体力恢复";
    private string ch_IKnow = "我知道了";
    private string ch_JumpLevel = "观看视频(跳过此关)";
    private string ch_CannotPass = "无法通关?";
    #endregion

    #region En 
    /// <summary>
    /// Unlike the Chinese set, en_Restart and en_GGRestart are identical, so the two Restart
    /// properties differ only in Chinese.
    /// </summary>
    private string en_Start = "Start";
    private string en_SelectLevel = "Level";
    private string en_Quit = "Quit";
    private string en_Restart = "Restart";
    private string en_GGRestart = "Restart";
    private string en_BackMenu = "Back to menu";
    /// <summary>
    /// The trailing space, together with the empty en_LevelRight, means that joining LevelLeft, a
    /// value and LevelRight gives "Level " followed by the value in English.
    /// </summary>
    private string en_LevelLeft = "Level ";
    private string en_LevelRight = "";
    private string en_Pass = "Win";
    private string en_Failed = "Fail";
    private string en_Next = "Next";
    private string en_AllPass = "You've got all the treasure";
    private string en_Tips1 = "Touch here";
    /// <summary>
    /// The "\n" splits this message over two lines in the UI Text it is shown in.
    /// </summary>
    private string en_CountNullTxt = "Run out of replay times\nYou have a choice";
    private string en_CountNullTxtFall = "Loading video\nPlease wait.";
    private string en_LetMeSee = "Fast reply";
    /// <summary>
    /// In Chinese, Wait and BackMenu hold the same text; in English they differ.
    /// </summary>
    private string en_wait = "Home";
    /// <summary>
    /// Like the Chinese version, it ends in a full-width colon, with the count appended after it by
    /// CountNullUI_script.
    /// </summary>
    private string en_wait2 = "Load game gas been restored：";
    private string en_reChallenge = "Re-challenge";
    private string en_Enter = "Enter";
    private string en_Cancel = "Cancel";
    private string en_ClearAllTips = "Choosing to challenge again will clear all profile!!!";
    private string en_CloseAdsTips = "Please wait";
    private string en_IKnow = "I know";
    private string en_JumpLevel = "Watch Video To The Next";
    private string en_CannotPass = "Cannot be pass?";
    #endregion

    #region Start
    /// <summary>
    /// Every getter follows this pattern: Chinese text when language is Chinese, otherwise English.
    /// </summary>
    public string Start {
        get {
            if(language == Language.Chinese) {
                return ch_Start;
            } else {
                return en_Start;
            }
        }
    }
    #endregion
    #region SelectLevel 
    public string SelectLevel {
        get {
            if (language == Language.Chinese) {
                return ch_SelectLevel;
            } else {
                return en_SelectLevel;
            }
        }
    }
    #endregion
    #region Quit
    public string Quit {
        get {
            if (language == Language.Chinese) {
                return ch_Quit;
            } else {
                return en_Quit;
            }
        }
    }
    #endregion
    #region Restart
    public string Restart {
        get {
            if (language == Language.Chinese) {
                return ch_Restart;
            } else {
                return en_Restart;
            }
        }
    }
    #endregion
    #region GGRestart
    public string GGRestart {
        get {
            if (language == Language.Chinese) {
                return ch_GGRestart;
            } else {
                return en_GGRestart;
            }
        }
    }
    #endregion
    #region BackMenu
    public string BackMenu {
        get {
            if (language == Language.Chinese) {
                return ch_BackMenu;
            } else {
                return en_BackMenu;
            }
        }
    }
    #endregion
    #region LevelLeft
    /// <summary>
    /// LevelLeft and LevelRight are the pieces placed before and after a level value. In Chinese
    /// both are non-empty; in English only the left piece is.
    /// </summary>
    public string LevelLeft {
        get {
            if (language == Language.Chinese) {
                return ch_LevelLeft;
            } else {
                return en_LevelLeft;
            }
        }
    }
    #endregion
    #region LevelRight
    public string LevelRight {
        get {
            if (language == Language.Chinese) {
                return ch_LevelRight;
            } else {
                return en_LevelRight;
            }
        }
    }
    #endregion
    #region Pass
    public string Pass {
        get {
            if (language == Language.Chinese) {
                return ch_Pass;
            } else {
                return en_Pass;
            }
        }
    }
    #endregion
    #region Failed
    public string Failed {
        get {
            if (language == Language.Chinese) {
                return ch_Failed;
            } else {
                return en_Failed;
            }
        }
    }
    #endregion
    #region Next
    public string Next {
        get {
            if (language == Language.Chinese) {
                return ch_Next;
            } else {
                return en_Next;
            }
        }
    }
    #endregion
    #region AllPass
    public string AllPass {
        get {
            if (language == Language.Chinese) {
                return ch_AllPass;
            } else {
                return en_AllPass;
            }
        }
    }
    #endregion
    #region Tips1
    public string Tips1 {
        get {
            if (language == Language.Chinese) {
                return ch_Tips1;
            } else {
                return en_Tips1;
            }
        }
    }
    #endregion
    #region CountNullTxt
    /// <summary>
    /// CountNullUI_script shows this first and replaces it with CloseAdsTips when ads are off.
    /// </summary>
    public string CountNullTxt {
        get {
            if (language == Language.Chinese) {
                return ch_CountNullTxt;
            } else {
                return en_CountNullTxt;
            }
        }
    }
    #endregion
    #region CountNullTxtFall
    public string CountNullTxtFall {
        get {
            if (language == Language.Chinese) {
                return ch_CountNullTxtFall;
            } else {
                return en_CountNullTxtFall;
            }
        }
    }
    #endregion
    #region LetMeSee
    public string LetMeSee {
        get {
            if (language == Language.Chinese) {
                return ch_LetMeSee;
            } else {
                return en_LetMeSee;
            }
        }
    }
    #endregion
    #region Wait
    public string Wait {
        get {
            if(language == Language.Chinese) {
                return ch_wait;
            } else {
                return en_wait;
            }
        }
    }
    #endregion
    #region Wait2
    /// <summary>
    /// CountNullUI_script shows this only when the replay count is at least 1, with the count
    /// appended.
    /// </summary>
    public string Wait2 {
        get {
            if (language == Language.Chinese) {
                return ch_wait2; ;
            } else {
                return en_wait2;
            }
        }
    }
    #endregion
    #region TestMin
    /// <summary>
    /// Builds the sentence around S instead of reading a field, because S changes every frame. S
    /// comes pre-formatted, e.g. "30" gives "Restore 1 time after 30 seconds" in English, and in
    /// Chinese the number goes first.
    /// </summary>
    public string TestMin(string S) {
        if(language == Language.Chinese) {
            return S + "秒后恢复1次";
        } else {
            return "Restore 1 time after " + S + " seconds";
        }
    }
    #endregion
    #region ReChallenge
    public string ReChallenge {
        get {
            if (language == Language.Chinese) {
                return ch_reChallenge; 
            } else {
                return en_reChallenge;
            }
        }
    }
    #endregion
    #region Enter
    public string Enter {
        get {
            if (language == Language.Chinese) {
                return ch_Enter;
            } else {
                return en_Enter;
            }
        }
    }
    #endregion
    #region Cancel
    public string Cancel {
        get {
            if (language == Language.Chinese) {
                return ch_Cancel; ;
            } else {
                return en_Cancel;
            }
        }
    }
    #endregion
    #region ClearAllTips
    public string ClearAllTips {
        get {
            if (language == Language.Chinese) {
                return ch_ClearAllTips;
            } else {
                return en_ClearAllTips;
            }
        }
    }
    #endregion
    #region CloseAdsTips
    public string CloseAdsTips {
        get {
            if (language == Language.Chinese) {
                return ch_CloseAdsTips;
            } else {
                return en_CloseAdsTips;
            }
        }
    }
    #endregion
    #region IKnow
    public string IKnow {
        get {
            if (language == Language.Chinese) {
                return ch_IKnow;
            } else {
                return en_IKnow;
            }
        }
    }
    #endregion
    #region JumpLevel
    /// <summary>
    /// Label for the button that shows an ad with JumpLevel set to true.
    /// </summary>
    public string JumpLevel {
        get {
            if (language == Language.Chinese) {
                return ch_JumpLevel;
            } else {
                return en_JumpLevel;
            }
        }
    }
    #endregion
    #region CannotPass
    public string CannotPass {
        get {
            if (language == Language.Chinese) {
                return ch_CannotPass;
            } else {
                return en_CannotPass;
            }
        }
    }
    #endregion
}
