/*
 * Event data carrying a single integer gauge value, set once at construction.
 */
using System;

public class VocaBattleStartEventArgs : EventArgs
{
    public int GauageValue { get; private set; }

    public VocaBattleStartEventArgs(int value)
    {
        GauageValue = value;
    }
}
