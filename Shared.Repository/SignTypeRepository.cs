/*
 * Fetches sign types from the server and looks them up in the local table by primary key, by
 * OrderIndex or by ExternalId.
 */
using Shared.Common;
using Shared.Helper;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class SignTypeRepository : BaseRepository
    {
        public SignTypeRepository()
        {
        }

        public List<SignType> GetSignTypesFromServer()
        {
            var getRequest = new Request("get_sign_type_data", RequestType.GET, null);

            var signTypes = getRequest.Execute<List<SignType>>();

            return signTypes;
        }

        public List<SignType> Get()
        {
            return Connection.Table<SignType>().OrderBy(st => st.OrderIndex).ToList();
        }

        public SignType Get(int id)
        {
            return Connection.Get<SignType>(id);
        }

        public SignType GetByOrderIndex(int orderIndex)
        {
            // SingleOrDefault gives null when no row has this order index and throws when more
            // than one does.
            return Connection.Table<SignType>().Where(st => st.OrderIndex == orderIndex).SingleOrDefault();
        }

        public SignType GetByExternalId(int externalId)
        {
            // The same rule applies by ExternalId: null on no match, an exception on duplicates.
            return Connection.Table<SignType>().Where(st => st.ExternalId == externalId).SingleOrDefault();
        }
    }
}
