/*
 * Tests InstallationOptionsFramework against an in-memory BurnEngine whose constructor takes
 * NAME=value pairs as bundle variables. They check that options read and write bundle string
 * variables and raise PropertyChanged on each assignment. They also check that the upgrade service
 * counts as installed only for a state value of 5. Finally, the indexer must return a message for
 * a missing folder or YAML file, and null once the value is valid.
 */
namespace Contrast.Bootstrapper.Application.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using Burn;
    using Contrast.Bootstrapper.Application.Models;
    using Xunit;

    public class InstallationOptionsFrameworkTests
    {
        [Fact]
        public void OptionsAreKeptAsBundleStringVariables()
        {
            var burn = new BurnEngine();
            var options = new InstallationOptionsFramework(burn.Engine);
            var changed = new List<string>();
            options.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // With no variables set, an unset string option reads as null and a flag reads as
            // false.
            Assert.Null(options.InstallDirectory);
            Assert.False(options.StartTray);

            options.InstallDirectory = "/opt/contrast";
            Assert.Equal("/opt/contrast", burn.Engine.StringVariables["INSTALLFOLDER"]);
            Assert.Equal("/opt/contrast", options.InstallDirectory);

            options.StartTray = true;
            // A flag is stored as the string "1" or "0", not as a bool.
            Assert.Equal("1", burn.Engine.StringVariables["StartTray"]);
            Assert.True(options.StartTray);
            options.StartTray = false;
            Assert.Equal("0", burn.Engine.StringVariables["StartTray"]);
            Assert.False(options.StartTray);

            // One notification per assignment, in order, so setting StartTray twice gives two
            // entries.
            Assert.Equal(new[] { nameof(options.InstallDirectory), nameof(options.StartTray), nameof(options.StartTray) }, changed);
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("2", false)]
        [InlineData("5", true)]
        public void UpgradeServiceIsInstalledOnlyInState5(string state, bool installed)
        {
            // A null state means the variable is not set at all, which is kept apart from a set
            // but different value such as "2".
            var burn = state == null ? new BurnEngine() : new BurnEngine("UPGRADE_SERVICE_STATE=" + state);

            Assert.Equal(installed, new InstallationOptionsFramework(burn.Engine).IsUpgradeServiceInstalled);
        }

        [Fact]
        public void FoldersAreRequired()
        {
            // DATAFOLDER holds one space, yet the data directory is still expected to be reported
            // as required.
            var options = new InstallationOptionsFramework(new BurnEngine("DATAFOLDER= ").Engine);

            Assert.Equal("The Installation Directory is required.", options[nameof(options.InstallDirectory)]);
            Assert.Equal("Data directory is required.", options[nameof(options.DataDirectory)]);
            Assert.Equal("The Upgrade Service Installation Directory is required.", options[nameof(options.UpgradeServiceInstallDirectory)]);

            // The temp path gives a folder that exists; StartTray has no rule, so its message is
            // null.
            options.InstallDirectory = Path.GetTempPath();
            Assert.Null(options[nameof(options.InstallDirectory)]);
            Assert.Null(options[nameof(options.StartTray)]);
        }

        [Fact]
        public void YamlFileIsRequiredAndMustExist()
        {
            var options = new InstallationOptionsFramework(new BurnEngine().Engine);
            Assert.Equal("A YAML configuration file is required.", options[nameof(options.PathToYaml)]);

            // GetTempFileName creates the file, so it is deleted at once to get a path that does
            // not exist.
            var path = Path.GetTempFileName();
            File.Delete(path);
            options.PathToYaml = path;
            Assert.Equal($"The YAML file at path '{path}' must exist.", options[nameof(options.PathToYaml)]);

            // Creating the file at that same path is what clears the message; the finally removes
            // it even when the assertion fails.
            File.WriteAllText(path, "agent:");
            try
            {
                Assert.Null(options[nameof(options.PathToYaml)]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
