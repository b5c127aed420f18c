/*
 * Holds a controller's name and its two axis values, accessible only inside this assembly.
 */
namespace TouchControlsKit
{
    public struct ControllerData
    {
        internal string myName;
        internal float axisX;
        internal float axisY;
    }
}
