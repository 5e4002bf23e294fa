// Stand-in for the shared data store of the support library (SupportModule): the phone companion
// name and code and the Fn/LED state the program hands to it, kept in memory.
namespace SupportModule
{
    public static class DataCenter
    {
        public static string DisplayName = "";
        public static string VerifyCode = "";
        public static byte[] FNStatus = new byte[] { 0x01, 0x00 };
        public static bool FN_LED = false;
    }
}
