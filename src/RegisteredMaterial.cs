using UnityEngine;

/// <summary>
/// This defines a material that the character walks on and the texture of that material.
/// </summary>
[System.Serializable]
public struct RegisteredMaterial {
    /// <summary>
    /// Ground texture that this entry links to the surface at surfaceIndex.
    /// </summary>
    public Texture texture;
	/// <summary>
	/// This material has an index into the surface list, which defines the type of material.
	/// </summary>
    public int surfaceIndex;
}
