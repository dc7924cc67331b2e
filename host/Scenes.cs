// The scenes and prefabs that the Unity editor would hold, built from the project's own components.
using UnityEngine;

public static partial class Scenes
{
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        RegisterMenu();
        RegisterRun();
    }

    static partial void RegisterMenu();
    static partial void RegisterRun();
}
