// Stand-in for the maker's licence server, which is not part of this source: it refuses every key.
namespace PelraRix.Common
{
    public static class LicenseServer
    {
        public static AppManagerResponse Verify(string email, string key)
        {
            return new AppManagerResponse
            {
                Success = false,
                Message = "The licence server did not accept this email and serial key.",
                Status = AppStatus.Trail
            };
        }
    }
}
