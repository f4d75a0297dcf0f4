using Android.Content;

namespace Shared.Rest
{
    /// <summary>
    /// The app's connection to the REST API, made for a context.
    /// </summary>
    public class Connection
    {
        private readonly Context context;

        public Connection(Context context)
        {
            this.context = context;
        }
    }
}
