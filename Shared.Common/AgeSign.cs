/*
 * Stores one age-to-sign pairing per SQLite row, matched by external ids rather than Id.
 */
namespace Shared.Common
{
    using SQLite;

    public class AgeSign
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int AgeExternalId { get; set; }
        public int SignExternalId { get; set; }
    }
}
