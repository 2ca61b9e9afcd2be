/*
 * Round-trips one AppConfig through each XmlHelper serialize and deserialize pair, covering
 * strings, file paths and streams in both sync and async forms. AssertSame compares the results.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Ixtelin.Evnelia.InstallPackage.Tests
{
    public class XmlHelperTests
    {
        /// <summary>
        /// Only these four properties are compared, so a round trip that lost other fields would
        /// still pass.
        /// </summary>
        private static void AssertSame(AppConfig expected, AppConfig actual)
        {
            Assert.Equal(expected.UserAccount, actual.UserAccount);
            Assert.Equal(expected.AutoSignIn, actual.AutoSignIn);
            Assert.Equal(expected.AppRunTimes, actual.AppRunTimes);
            Assert.Equal(expected.TotalApplicationCount, actual.TotalApplicationCount);
        }

        [Fact]
        public async Task ObjectComesBackThroughStringStreamAndFile()
        {
            AppConfig config = new AppConfig { UserAccount = "user@ixtelin.example", AutoSignIn = true, AppRunTimes = 3, TotalApplicationCount = 2 };
            // GetTempFileName creates an empty file, which the first path-based Serialize then
            // fills.
            string filePath = Path.GetTempFileName();

            AssertSame(config, XmlHelper.Deserialize<AppConfig>(XmlHelper.Serialize(config)));
            AssertSame(config, await XmlHelper.DeserializeAsync<AppConfig>(await XmlHelper.SerializeAsync(config)));

            XmlHelper.Serialize(filePath, config);
            AssertSame(config, XmlHelper.DeserializeFromFile<AppConfig>(filePath));
            // Deleting the file first shows that the async path overload creates the file itself.
            File.Delete(filePath);
            await XmlHelper.SerializeAsync(filePath, config);
            AssertSame(config, await XmlHelper.DeserializeFromFileAsync<AppConfig>(filePath));

            // The stream forms close the stream they are given.
            XmlHelper.Serialize(File.Create(filePath), config);
            AssertSame(config, XmlHelper.Deserialize<AppConfig>(File.OpenRead(filePath)));
            await XmlHelper.SerializeAsync(File.Create(filePath), config);
            AssertSame(config, await XmlHelper.DeserializeAsync<AppConfig>(File.OpenRead(filePath)));

            File.Delete(filePath);
        }
    }
}
