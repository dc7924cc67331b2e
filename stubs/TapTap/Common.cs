// Stand-in for the TapTap SDK's TapTap.Common: the error and exception types its calls report (this stand-in
// never fails, so it makes none).
namespace TapTap.Common
{
    public class TapError
    {
        public int code;
        public string errorDescription;
    }

    public class TapException : System.Exception
    {
        public int code;
        public string message;
    }
}
