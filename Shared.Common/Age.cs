/*
 * Holds one age group as a SQLite row whose Id the SQLite attributes make an auto-incremented
 * primary key, kept apart from ExternalId.
 */
namespace Shared.Common
{
    using System;
    using SQLite;

    [Serializable]
    public class Age
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public string Name { get; set; }
        public string Information { get; set; }
        public int OrderIndex { get; set; }
    }
}
