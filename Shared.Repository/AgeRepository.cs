/*
 * Loads age records either from the server through a GET request or from the local table, where
 * the list is sorted by OrderIndex.
 */
using Shared.Common;
using Shared.Helper;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Repository
{
    public class AgeRepository : BaseRepository
    {
        public AgeRepository()
        {
        }

        public List<Age> GetAgesFromServer()
        {
            var getRequest = new Request("get_age_data", RequestType.GET, null);

            var ages = getRequest.Execute<List<Age>>();

            return ages;
        }

        public List<Age> Get()
        {
            return Connection.Table<Age>().OrderBy(s => s.OrderIndex).ToList();
        }

        /// <summary>
        /// Connection.Get looks the row up by primary key and throws when no row has that key.
        /// </summary>
        public Age Get(int id)
        {
            return Connection.Get<Age>(id);
        }
    }
}
