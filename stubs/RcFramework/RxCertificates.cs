// Stand-in for the product's certificate (entitlement) check. It grants nothing: the touch point
// is never allowed, and no setting turns it on.
namespace Framework
{
    public static class RxCertificates
    {
        public static bool ShowTochPoint
        {
            get { return false; }
        }
    }
}
