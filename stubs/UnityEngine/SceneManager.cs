// Stand-in for Unity's scene loading: the host registers what lays out each scene, by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene { public int buildIndex; }

public static class SceneManager
{
    public static Dictionary<int, Action> scenes = new();
    static int active, pending = -1;

    public static Scene GetActiveScene() => new Scene { buildIndex = active };
    public static void LoadScene(int buildIndex) => pending = buildIndex;

    internal static void LoadPending()
    {
        if (pending < 0) return;
        GameObject.all.Clear();
        active = pending;
        pending = -1;
        // Unlike Unity, an unregistered index throws.
        scenes[active]();
    }
}
