// Stand-in for the dongle/network licence client (Welvivio.Library.LicensePub). There is no
// dongle and no licence server here, so it always refuses: no login, no session.
namespace Welvivio.Library.LicensePub
{
    public class LicensePub
    {
        /// <summary>Kind of licence lock.</summary>
        public enum LockType
        {
            None = 0,
            Local = 1,
            Network = 2
        }

        public string ErrorDescribe { get; private set; } = "";

        /// <summary>Asks the lock at host for a licence of the product: always refused.</summary>
        public bool LoginEx(uint productId, ref string host)
        {
            ErrorDescribe = "No licence lock was found.";
            return false;
        }

        public bool CheckSession()
        {
            ErrorDescribe = "No licence session.";
            return false;
        }

        public bool Logout()
        {
            ErrorDescribe = "No licence session.";
            return false;
        }
    }
}
