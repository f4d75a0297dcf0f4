using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Emergency is zero, so lower values are more urgent.
    /// </summary>
    public enum UrgencyLevels
    {
        Emergency = 00,
        VeryUrgent = 10,
        Urgent = 20,
        Routine = 30,
    }
}
