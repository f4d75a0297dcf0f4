using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Red is zero, so lower values are more urgent.
    /// </summary>
    public enum UrgencyLevels
    {
        Red = 00,
        Orange = 10,
        Yellow = 20,
        Green = 30,
    }
}
