/*
 * Reads signs from the server or from the local SQLite table. Local lists are ordered by
 * OrderIndex, and signs can be filtered by both age and sign type.
 */
using Shared.Common;
using Shared.Helper;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class SignRepository : BaseRepository
    {
        public SignRepository()
        {
        }

        public List<Sign> GetSignsFromServer()
        {
            var getRequest = new Request("get_sign_data", RequestType.GET, null);

            var signs = getRequest.Execute<List<Sign>>();

            return signs;
        }

        public List<Sign> Get()
        {
            return Connection.Table<Sign>().OrderBy(s => s.OrderIndex).ToList();
        }

        public Sign Get(int id)
        {
            return Connection.Get<Sign>(id);
        }

        public List<Sign> GetByAgeBySignType(Age age, SignType signType)
        {
            // AgeSign rows link ages to signs by ExternalId, not by primary key. An age with no
            // link rows gives an empty result.
            var ageSigns = Connection.Table<AgeSign>().Where(ageSign => ageSign.AgeExternalId == age.ExternalId).ToList();

            var signIds = ageSigns.Select(ageSign => ageSign.SignExternalId).ToList();

            // A sign is kept only if it has the given type and its ExternalId appears among the
            // linked ids.
            return Connection.Table<Sign>()
                    .Where(s => s.SignTypeExternalId == signType.ExternalId)
                    .Where(s => signIds.Contains(s.ExternalId))
                    .ToList();
        }
    }
}
