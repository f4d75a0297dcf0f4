/*
 * Lists genders with values stepping by ten; Unspecified is zero, the default.
 */
using System;

namespace Shared.Common.Enum
{
    public enum Gender
    {
        Unspecified = 00,
        Male = 10,
        Female = 20
    }
}
