using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// How a vital-sign type is entered: Normal is a typed number, Manual a pick from a list and
    /// Overview the summary of what was entered.
    /// </summary>
    public enum VitalSignInputType
    {
        Normal = 0,
        Manual = 1,
        Overview = 2
    }
}
