using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Has is zero, so it is the default value, not Mixed.
    /// </summary>
    public enum Trauma
    {
        Has = 0,
        Hasnt = 1,
        Mixed = 2
    }
}
