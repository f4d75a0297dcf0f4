/*
 * Carries one vital sign reading with its value kept as text, alongside its external id,
 * abbreviation and unit, for the list a Result keeps.
 */
namespace Shared.Common.Helper
{
    using System;

    [Serializable]
    public class VitalSignMeasurementValue
    {
        public int ExternalId { get; set; }

        public string Abbreviation { get; set; }

        public string Value { get; set; }

        public string Unit { get; set; }

        public VitalSignMeasurementValue(int externalId, string type, string value, string unit)
        {
            ExternalId = externalId;
            // The type argument is what ends up in Abbreviation.
            Abbreviation = type;
            Value = value;
            Unit = unit;
        }
    }
}
