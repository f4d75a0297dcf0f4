/*
 * Wraps one message for a Result's list of additional investigations.
 */
namespace Shared.Common.Helper
{
    using System;

    [Serializable]
    public class AdditionalInvestigation
    {
        public string Message { get; set; }
    }
}
