// Stand-in for the SA.Common plug-in library's models namespace: BillingManager only imports it.
namespace SA.Common.Models
{
    public class Result
    {
    }
}
