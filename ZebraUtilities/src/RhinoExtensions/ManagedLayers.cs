/*
 * Identifies the fixed set of managed layers, from the root layer through the message and drawing
 * layers.
 */
namespace ZebraUtilities.RhinoExtensions {
    public enum ManagedLayers
    {
        Root,
        Errors,
        Warnings,
        Lines,
        Arcs,
        Beziers,
        MachinePosition,
        GcodeRender,
        FrameLines,
        Info
    }
}
