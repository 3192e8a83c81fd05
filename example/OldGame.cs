using UnityEngine;
using UnityEngine.UI;

/// <summary>The scenes of the earlier text-file game (level SAN_HUANG_WU_DI).</summary>
public static partial class Scenes
{
    static void OldLevel() { }

    static void AddEles() { }

    static void XsTut() { }
}
