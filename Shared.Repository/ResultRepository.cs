using Shared.Common;
using Shared.Helper;

namespace Shared.Repository
{
    public class ResultRepository : BaseRepository
    {
        /// <summary>
        /// Posts the result and returns the server's boolean reply as the saved flag.
        /// </summary>
        public bool SaveToServer(Result result)
        {
            var getRequest = new Request("Result/Insert", RequestType.POST, result);

            var isSaved = getRequest.Execute<bool>();

            return isSaved;
        }
    }
}
