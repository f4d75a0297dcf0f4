/*
 * Posts a Result to the Result/Insert endpoint and returns the boolean that Execute yields for the
 * response.
 */
using Shared.Common;
using Shared.Helper;

namespace Shared.Repository
{
    public class ResultRepository : BaseRepository
    {
        public bool SaveToServer(Result result)
        {
            var postRequest = new Request("Result/Insert", RequestType.POST, result);

            var isSaved = postRequest.Execute<bool>();

            return isSaved;
        }
    }
}
