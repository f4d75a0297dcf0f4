/*
 * Reads vital sign types from the server or the local table, listing them by OrderIndex or finding
 * one by ExternalId.
 */
using Shared.Common;
using Shared.Helper;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class VitalSignTypeRepository : BaseRepository
    {
        public VitalSignTypeRepository()
        {
        }

        public List<VitalSignType> GetVitalSignTypesFromServer()
        {
            var getRequest = new Request("get_vital_sign_type_data", RequestType.GET, null);

            var vitalSignTypes = getRequest.Execute<List<VitalSignType>>();

            return vitalSignTypes;
        }

        public List<VitalSignType> Get()
        {
            return Connection.Table<VitalSignType>().OrderBy(st => st.OrderIndex).ToList();
        }

        public VitalSignType GetByExternalId(int vitalSignTypeExternalId)
        {
            // Returns null when no type has this ExternalId and throws if several do, so
            // ExternalId is expected to be unique in the table.
            return Connection.Table<VitalSignType>().Where(st => st.ExternalId == vitalSignTypeExternalId).SingleOrDefault();
        }
    }
}
