/*
 * Shapes for drawing a debug gizmo: a wire or solid sphere or cube.
 */
namespace ExitGames.Client.GUI
{
    public enum GizmoType { WireSphere, Sphere, WireCube, Cube }
}
