/*
 * Holds static references to the game's music and sound clips, each loaded from Resources by path.
 * Static field initializers run once, when the type is first used, so every caller shares the same
 * clips whichever singleton instance exists. Resources.Load returns null for a path with no
 * matching asset, so a moved or renamed file shows up here as a null clip rather than an error.
 */
using UnityEngine;

public class AudioClips : UnitySingleton<AudioClips>
{
    public static AudioClip Bgm = Resources.Load<AudioClip>("AudioSource/BGM/202067new");
    public static AudioClip Bgmspeed = Resources.Load<AudioClip>("AudioSource/BGM/202067speedup");
    public static AudioClip BtnClick = Resources.Load<AudioClip>("AudioSource/Effect/BtnClick");
    public static AudioClip clickKey = Resources.Load<AudioClip>("AudioSource/Effect/ClickKey");
    public static AudioClip Fire = Resources.Load<AudioClip>("AudioSource/Effect/Fire");
    public static AudioClip CaptainAttack = Resources.Load<AudioClip>("AudioSource/Effect/CaptainAttack");
    public static AudioClip Bomb = Resources.Load<AudioClip>("AudioSource/Effect/Bomb");
    public static AudioClip WallBreakAge = Resources.Load<AudioClip>("AudioSource/Effect/WallBreakAge");
    public static AudioClip OpenBox= Resources.Load<AudioClip>("AudioSource/Effect/OpenBox");
    public static AudioClip Freeze = Resources.Load<AudioClip>("AudioSource/Effect/Freeze");
    public static AudioClip PlayerAttack = Resources.Load<AudioClip>("AudioSource/Effect/PlayerAttack");
    public static AudioClip EnemyAttack = Resources.Load<AudioClip>("AudioSource/Effect/EnemyAttack");
    public static AudioClip YouWin = Resources.Load<AudioClip>("AudioSource/Effect/YouWin");
    public static AudioClip YouLose = Resources.Load<AudioClip>("AudioSource/Effect/YouLose");

}
