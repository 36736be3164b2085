/*
 * A Serializable enum of two motion modes: WalkCycle is 0 and Grounded is 1.
 */
using System;

[Serializable]
public enum MotionType
{
    WalkCycle,
    Grounded
}
