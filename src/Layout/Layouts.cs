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
    }
}
