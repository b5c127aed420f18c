/*
 * Nine screen anchor positions stored as bytes, numbered row by row from UpperLeft (0) to
 * LowerRight (8).
 */
namespace TouchControlsKit
{
    using UnityEngine;

    public enum ControllerAnchor : byte
    {
        LowerCenter = 7,
        LowerLeft = 6,
        LowerRight = 8,
        MiddleCenter = 4,
        MiddleLeft = 3,
        MiddleRight = 5,
        UpperCenter = 1,
        UpperLeft = 0,
        UpperRight = 2
    }
}
