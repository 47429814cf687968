using UnityEngine;

/// <summary>
/// Placeholder for the particle art's settings: b3dUI draws the particles as 3D objects in the UI,
/// Style switches the particles' style.
/// </summary>
public class Particles : MonoBehaviour
{
	public bool b3dUI;
	public bool Style;
}
