/*
 * Loads vital sign scores from the server and from the local SQLite table, with a lookup by the
 * score's ExternalId.
 */
using Shared.Common;
using Shared.Helper;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class VitalSignScoreRepository : BaseRepository
    {
        public VitalSignScoreRepository()
        {
        }

        public List<VitalSignScore> GetVitalSignScoresFromServer()
        {
            var getRequest = new Request("get_sign_score_data", RequestType.GET, null);

            var vitalSignScores = getRequest.Execute<List<VitalSignScore>>();

            return vitalSignScores;
        }

        /// <summary>
        /// No OrderBy is applied, so rows come back in the order the query returns them, unlike the
        /// OrderIndex-sorted lists of the other repositories.
        /// </summary>
        public List<VitalSignScore> Get()
        {
            return Connection.Table<VitalSignScore>().ToList();
        }

        /// <summary>
        /// Matches on the score's own ExternalId; null when absent, throws on duplicates.
        /// </summary>
        public VitalSignScore GetByExternalId(int externalId)
        {
            return Connection.Table<VitalSignScore>().Where(ss => ss.ExternalId == externalId).SingleOrDefault();
        }
    }
}
