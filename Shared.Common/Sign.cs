/*
 * Describes one sign row, tied to its sign type through SignTypeExternalId, sorted by OrderIndex
 * and carrying a Trauma flag.
 */
namespace Shared.Common
{
    using System;
    using Shared.Common.Enum;
    using SQLite;

    [Serializable]
    public class Sign
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public int SignTypeExternalId { get; set; }
        public string Name { get; set; }
        public string Information { get; set; }
        public Trauma Trauma { get; set; }
        public int OrderIndex { get; set; }

        /// <summary>
        /// Lets the SQLite mapper create an empty instance and then set each column property.
        /// </summary>
        public Sign() { }

        /// <summary>
        /// Trauma defaults to Mixed when not given; Information may be null.
        /// </summary>
        public Sign(int externalId, int signTypeExternalId, string name, string information, int orderIndex, Trauma trauma = Trauma.Mixed)
        {
            ExternalId = externalId;
            SignTypeExternalId = signTypeExternalId;
            Name = name;
            Information = information;
            // The Trauma enum's zero value is Has, so only signs built through this constructor
            // default to Mixed, while the empty constructor leaves Has.
            Trauma = trauma;
            OrderIndex = orderIndex;
        }
    }
}
