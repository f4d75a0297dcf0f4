namespace Shared.Helper
{
    /// <summary>
    /// Gives the HTTP method text that Request sends for each RequestType.
    /// </summary>
    public static class RequestTypeText
    {
        public static string GetText(RequestType requestType)
        {
            switch (requestType)
            {
                case RequestType.POST:
                    return "POST";
                case RequestType.PUT:
                    return "PUT";
                case RequestType.DELETE:
                    return "DELETE";
                default:
                    return "GET";
            }
        }
    }
}
