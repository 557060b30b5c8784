using UnityEngine;

/// <summary>
/// This defines a material surface, a name and its associate sounds.
/// </summary>
[System.Serializable]
public struct SurfaceDefinition {
    public string name;
    /// <summary>
    /// Step sounds for this surface, kept with its name in one entry.
    /// </summary>
    public AudioClip[] footsteps;
}
