/*
 * Checks how registration state follows the registry. The local flag alone makes the app locally
 * registered but not registered. The startup check on a stored key it refuses falls back to trial,
 * clears both flags and appends the key to InvalidKeys. Each test starts from FirstRun so values
 * from other tests do not carry in.
 */
using PelraRix.Common;
using Xunit;

namespace PelraRix.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void RegistrationStateFollowsTheRegistry()
        {
            StartTests.FirstRun();

            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
            Assert.True(AppManager.IsAppLocalRegistered());
            // IsOfflineRegistered by itself is not enough for IsAppRegistered; only the online
            // flag set next turns it true.
            Assert.False(AppManager.IsAppRegistered());

            RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", true);
            Assert.True(AppManager.IsAppRegistered());
        }

        [Fact]
        public void StartUpCheckRecordsARefusedKeyAndEndsTheOfflineRegistration()
        {
            StartTests.FirstRun();
            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
            RegistryHelper.SetRegistryKeyValue("RegisteredEmail", "user@mail.example");
            RegistryHelper.SetRegistryKeyValue("RegisteredKey", "AB12-CD34-EF56-GH78");

            AppManagerResponse response = AppManager.VerifyOnStartUp();

            Assert.True(response.Success);
            Assert.Equal(AppStatus.Trail, response.Status);
            Assert.False(AppManager.IsAppLocalRegistered());
            Assert.False(AppManager.IsAppRegistered());
            Assert.Equal("AB12-CD34-EF56-GH78", RegistryHelper.GetRegistryKeyValue("InvalidKeys"));

            // A second refused key is added after a comma, as Registration splits the list.
            RegistryHelper.SetRegistryKeyValue("RegisteredKey", "ZZ99-YY88-XX77-WW66");
            // The response of this second check is not asserted; only the comma-joined InvalidKeys
            // list matters here.
            AppManager.VerifyOnStartUp();
            Assert.Equal("AB12-CD34-EF56-GH78,ZZ99-YY88-XX77-WW66", RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
        }
    }
}
