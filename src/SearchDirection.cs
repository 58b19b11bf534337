/// <summary>
/// A*搜尋出的行走方向
/// </summary>
public enum SearchDirection
{
    Down,
    Left,
    Right
}
