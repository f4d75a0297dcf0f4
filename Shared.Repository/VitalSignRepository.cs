/*
 * Supplies vital signs from the server or from the local table. It can narrow them to one age and
 * one vital sign type using the AgeVitalSign link rows.
 */
using Shared.Common;
using Shared.Helper;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class VitalSignRepository : BaseRepository
    {
        public VitalSignRepository()
        {
        }

        public List<VitalSign> GetVitalSignsFromServer()
        {
            var getRequest = new Request("get_vital_sign_data", RequestType.GET, null);

            var vitalSigns = getRequest.Execute<List<VitalSign>>();

            return vitalSigns;
        }

        public VitalSign Get(int id)
        {
            return Connection.Get<VitalSign>(id);
        }

        public List<VitalSign> Get()
        {
            return Connection.Table<VitalSign>().OrderBy(vs => vs.OrderIndex).ToList();
        }


        public List<VitalSign> GetByAgeAndVitalSignType(Age age, VitalSignType vitalSignType)
        {
            // Collects the VitalSignExternalIds linked to this age's ExternalId. These ids are
            // matched against VitalSign.ExternalId, not the primary key.
            var ageVitalSigns = Connection.Table<AgeVitalSign>().Where(ageVitalSign => ageVitalSign.AgeExternalId == age.ExternalId).ToList();

            var vitalSignIds = ageVitalSigns.Select(ageVitalSign => ageVitalSign.VitalSignExternalId).ToList();

            // A vital sign must both have the requested type and be linked to the age. If the age
            // has no link rows, the result is an empty list.
            return Connection.Table<VitalSign>()
                    .Where(s => s.VitalSignTypeExternalId == vitalSignType.ExternalId)
                    .Where(s => vitalSignIds.Contains(s.ExternalId))
                    .ToList();
        }
    }
}
