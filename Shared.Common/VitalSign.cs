/*
 * Stores one vital sign row that points to a VitalSignType and to a VitalSignScore by external id,
 * with an optional text value and nullable min and max measurement bounds. The two linked objects
 * are not stored, so they must be filled in after loading.
 */
namespace Shared.Common
{
    using SQLite;

    public class VitalSign
    {
        // Database fields
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int VitalSignTypeExternalId { get; set; }
        /// <summary>
        /// Marked Ignore, so SQLite neither saves nor loads it; after a read it stays null until
        /// code sets it from VitalSignTypeExternalId.
        /// </summary>
        [Ignore]
        public VitalSignType VitalSignType { get; set; }
        public int SignScoreExternalId { get; set; }
        /// <summary>
        /// Also not stored, so it must be resolved separately from SignScoreExternalId.
        /// </summary>
        [Ignore]
        public VitalSignScore VitalSignScore { get; set; }
        public string TextValue { get; set; }
        /// <summary>
        /// Nullable, so either bound can be absent and is then saved as NULL.
        /// </summary>
        public double? MeasurementMinValue { get; set; }
        public double? MeasurementMaxValue { get; set; }
        public string Information { get; set; }
        public int ExternalId { get; set; }
        public int OrderIndex { get; set; }

        public VitalSign() { }

        /// <summary>
        /// Information is not set here and stays null.
        /// </summary>
        public VitalSign(int externalId, int vitalSignTypeExternalId, int signScoreExternalId, string textValue, double? measurementMinValue, double? measurementMaxValue, int orderIndex)
        {
            ExternalId = externalId;
            VitalSignTypeExternalId = vitalSignTypeExternalId;
            SignScoreExternalId = signScoreExternalId;
            TextValue = textValue;
            MeasurementMinValue = measurementMinValue;
            MeasurementMaxValue = measurementMaxValue;
            OrderIndex = orderIndex;

        }

    }
}
