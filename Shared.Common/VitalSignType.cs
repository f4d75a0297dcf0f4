/*
 * Describes one kind of vital sign with its name, abbreviation, unit, integer InputType and
 * OrderIndex, stored as a SQLite row with an auto-increment Id.
 */
namespace Shared.Common
{
    using SQLite;

    public class VitalSignType
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public int InputType { get; set; }
        public string Abbreviation { get; set; }
        public string Name { get; set; }
        public string Information { get; set; }
        public string Unit { get; set; }
        public int OrderIndex { get; set; }
    }
}
