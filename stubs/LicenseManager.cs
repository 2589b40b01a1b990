// Stand-in for the maker's serial key check, which is not part of this source: it refuses every key.
namespace PelraRix.Common
{
    public static class LicenseManager
    {
        public static bool ValidateKey(string email, string key)
        {
            return false;
        }
    }
}
