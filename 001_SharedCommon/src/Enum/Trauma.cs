using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Trauma is zero, so it is the default value, not Unkown.
    /// </summary>
    public enum Trauma
    {
        Trauma = 0,
        NonTrauma = 1,
        Unkown = 2
    }
}
