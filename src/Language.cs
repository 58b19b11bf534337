/// <summary>
/// 语言
/// </summary>
public enum Language
{
    Chinese,
    English
}
