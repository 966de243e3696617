using System.Linq;
using Xunit;

namespace BrateFen.Tests
{
    // Indoor navigation (J20), the airport Wi-Fi (J21) and the welcome beacons (J32), used on the Device as a person would.
    [Collection("app")]
    public class IndoorJobsTests
    {
        const string WelcomeUuid = "7a6e0d13-2f1b-4c8e-9d2a-5e4a11f0c0de";

        readonly AppServer server;

        public IndoorJobsTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void AConfiguredBeaconIsReportedWithItsOwnMajorAndMinor()
        {
            using (var phone = new DeviceSession(server))
            {
                int before = server.State.BeaconReports.Count;
                phone.Run("beacon " + WelcomeUuid + " 1 2");
                var report = server.State.BeaconReports.Skip(before).Single();
                Assert.Equal((1, 2, "SHOPPING_T1"), (report.Major, report.Minor, report.Workflow));
            }
        }

        [Fact]
        public void ABeaconNotInTheConfigurationIsNotReported()
        {
            using (var phone = new DeviceSession(server))
            {
                int before = server.State.BeaconReports.Count;
                phone.Run("beacon " + WelcomeUuid + " 1 9");
                phone.Run("beacon 0b6e0d13-2f1b-4c8e-9d2a-5e4a11f0c0de 1 1");
                Assert.Equal(before, server.State.BeaconReports.Count);
            }
        }
    }
}
