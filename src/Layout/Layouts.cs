/*
 * 场景和预制体: the objects that the Unity scenes and prefabs hold, laid out in code and handed to the engine
 * stand-in by scene name and Resources path.
 */
public static class Layouts
{
    public static void Register()
    {
        SceneLayouts.Register();
        BoardPrefabs.Register();
        CharacterPrefabs.Register();
        // 物理层碰撞矩阵: 背景道具和液体 (16) 不挡角色 (9, 10, 12, 冰冻 19)
        foreach (int layer in new[] { 9, 10, 12, 19 })
            UnityEngine.Physics2D.IgnoreLayerCollision(16, layer);
    }
}
