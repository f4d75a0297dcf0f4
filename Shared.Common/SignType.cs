/*
 * Holds one sign type row with a name, an integer QueueTime and an OrderIndex for sorting, keyed
 * locally by an auto-increment Id.
 */
namespace Shared.Common
{
    using System;
    using SQLite;

    [Serializable]
    public class SignType
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public string Name { get; set; }
        public int QueueTime { get; set; }
        public int OrderIndex { get; set; }

    }
}
