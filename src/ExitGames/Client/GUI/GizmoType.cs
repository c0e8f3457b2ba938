/*
 * Four gizmo shapes, wire and solid spheres and cubes, valued 0 to 3.
 */
namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube,
	}
}
