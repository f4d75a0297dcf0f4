/*
 * Stores one result as a SQLite row, with its start, end and arrival times and with age, gender,
 * sign type and sign kept as plain strings rather than as keys to the other tables. It also holds
 * lists of investigations and vital sign readings, plus a Synced flag.
 */
namespace Shared.Common
{
    using System;
    using System.Collections.Generic;
    using SQLite;
    using Shared.Common.Helper;
    using Shared.Common.Enum;

    [Serializable]
    public class Result
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime ArrivalDateTime { get; set; }
        public string Age { get; set; }
        public string Gender { get; set; }   
        public string SignType { get; set; }
        public string Sign { get; set; }
        public List<AdditionalInvestigation> AdditionalInvestigations { get; set; }
        public List<VitalSignMeasurementValue> VitalSignMeasurementValues { get; set; }     
        public bool Synced { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add items without null checks, and Synced starts
        /// false, so every new result begins unsynced.
        /// </summary>
        public Result()
        {
            AdditionalInvestigations = new List<AdditionalInvestigation>();
            VitalSignMeasurementValues = new List<VitalSignMeasurementValue>();
            Synced = false;
        }
    }
}
