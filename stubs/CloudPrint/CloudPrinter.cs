// Stand-in for Google Cloud Print's CloudPrinter, which no registry serves: the app only declares a
// field of this type, so it is empty.
namespace Google.CloudPrint
{
    public class CloudPrinter
    {
    }
}
