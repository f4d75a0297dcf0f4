/*
 * Stores one age-to-vital-sign pairing per SQLite row, matched by external ids rather than Id.
 */
namespace Shared.Common
{
    using SQLite;

    public class AgeVitalSign
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int AgeExternalId { get; set; }
        public int VitalSignExternalId { get; set; }
    }
}
