/*
 * Declares a repository that adds nothing beyond what BaseRepository supplies.
 */
namespace Shared.Repository
{
    public class AdditionalInvestigationRepository : BaseRepository
    {
        public AdditionalInvestigationRepository()
        {
        }
    }
}
