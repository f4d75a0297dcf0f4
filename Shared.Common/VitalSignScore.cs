/*
 * Stores one integer score as a SQLite row with a local Id and an ExternalId.
 */
namespace Shared.Common
{
    using SQLite;

    public class VitalSignScore
    {
        // Database fields
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public int Score { get; set; }

    }
}
