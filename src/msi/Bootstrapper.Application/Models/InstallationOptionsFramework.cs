/*
 * Exposes the installer's options as properties backed by named string variables, which are read
 * and written through the base class helpers; the engine is passed to the base constructor. String
 * properties return null when their variable is missing. Boolean properties store "1" or "0" and
 * read as true only on an exact "1". Each setter writes the variable and then raises a change
 * notification for that property. The indexer validates four of the properties by name, rejecting
 * directories on network locations through IsNetworkDrive and requiring the YAML file to exist
 * through File.Exists.
 */
namespace Contrast.Bootstrapper.Application.Models
{
    using System;
    using System.IO;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class InstallationOptionsFramework : InstallationOptions
    {
        public InstallationOptionsFramework(Engine engine)
            : base(engine)
        {
        }

        /// <summary>
        /// Returns an error message for the named property, or null when it is valid; any name
        /// other than the four handled below falls through to null. Values are read afresh from the
        /// variables on each call, so the result follows the latest setter.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(this.InstallDirectory):
                        if (string.IsNullOrWhiteSpace(this.InstallDirectory))
                        {
                            return "The Installation Directory is required.";
                        }

                        // The emptiness check comes first, so null or whitespace is reported as
                        // required and never reaches the network test; the other two directories
                        // use the same order.
                        if (IsNetworkDrive(this.InstallDirectory))
                        {
                            return "The Installation Directory cannot be on the network.";
                        }

                        break;
                    case nameof(this.UpgradeServiceInstallDirectory):
                        if (string.IsNullOrWhiteSpace(this.UpgradeServiceInstallDirectory))
                        {
                            return "The Upgrade Service Installation Directory is required.";
                        }

                        if (IsNetworkDrive(this.UpgradeServiceInstallDirectory))
                        {
                            return "The Upgrade Service Installation Directory cannot be on the network.";
                        }

                        break;
                    case nameof(this.DataDirectory):
                        if (string.IsNullOrWhiteSpace(this.DataDirectory))
                        {
                            return "Data directory is required.";
                        }

                        if (IsNetworkDrive(this.DataDirectory))
                        {
                            return "The Data directory cannot be on the network.";
                        }

                        break;
                    case nameof(this.PathToYaml):
                        if (string.IsNullOrWhiteSpace(this.PathToYaml))
                        {
                            return "A YAML configuration file is required.";
                        }

                        // File.Exists returns false for a directory, for an invalid path and for a
                        // path the process cannot check, so each of these gets the "must exist"
                        // message.
                        if (!File.Exists(this.PathToYaml))
                        {
                            return $"The YAML file at path '{this.PathToYaml}' must exist.";
                        }

                        break;
                }

                return null;
            }
        }

        /// <summary>
        /// Reads INSTALLFOLDER; a missing variable yields null, which the indexer then reports as
        /// required.
        /// </summary>
        public string InstallDirectory
        {
            get
            {
                if (!this.TryGetStringVariable("INSTALLFOLDER", out string value))
                {
                    return null;
                }

                return value;
            }

            set
            {
                this.SetStringVariable("INSTALLFOLDER", value);
                // The notification is raised after the write, so a handler that reads
                // InstallDirectory back gets the stored value rather than the old one.
                this.OnPropertyChanged(nameof(this.InstallDirectory));
            }
        }

        public string DataDirectory
        {
            get
            {
                if (!this.TryGetStringVariable("DATAFOLDER", out string value))
                {
                    return null;
                }

                return value;
            }

            set
            {
                this.SetStringVariable("DATAFOLDER", value);
                this.OnPropertyChanged(nameof(this.DataDirectory));
            }
        }

        public bool StartTray
        {
            get
            {
                // Only the exact text "1" counts as true; a missing variable, "0", "true" or " 1"
                // all give false. The other boolean properties below follow the same rule and
                // write "1" or "0".
                return this.TryGetStringVariable("StartTray", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("StartTray", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.StartTray));
            }
        }

        public bool UseVirtualServiceAccount
        {
            get
            {
                return this.TryGetStringVariable("USE_VIRTUAL_SERVICE_ACCOUNT", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("USE_VIRTUAL_SERVICE_ACCOUNT", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.UseVirtualServiceAccount));
            }
        }

        public bool ServiceStartupTypeManual
        {
            get
            {
                return this.TryGetStringVariable("SERVICE_STARTUP_TYPE_MANUAL", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("SERVICE_STARTUP_TYPE_MANUAL", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.ServiceStartupTypeManual));
            }
        }

        public bool SuppressServiceStart
        {
            get
            {
                return this.TryGetStringVariable("SUPPRESS_SERVICE_START", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("SUPPRESS_SERVICE_START", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.SuppressServiceStart));
            }
        }

        public bool SuppressRestartingIis
        {
            get
            {
                return this.TryGetStringVariable("SUPPRESS_RESTARTING_IIS", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("SUPPRESS_RESTARTING_IIS", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.SuppressRestartingIis));
            }
        }

        public string PathToYaml
        {
            get
            {
                if (!this.TryGetStringVariable("PathToYaml", out string value))
                {
                    return null;
                }

                return value;
            }

            set
            {
                this.SetStringVariable("PathToYaml", value);
                this.OnPropertyChanged(nameof(this.PathToYaml));
            }
        }

        public bool PathToYamlFileOverridden
        {
            get
            {
                return this.TryGetStringVariable("PATH_TO_YAML_FILE_OVERRIDDEN", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("PATH_TO_YAML_FILE_OVERRIDDEN", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.PathToYamlFileOverridden));
            }
        }

        public bool InsecureYamlFile
        {
            get
            {
                return this.TryGetStringVariable("INSECURE_YAML_FILE", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("INSECURE_YAML_FILE", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.InsecureYamlFile));
            }
        }

        public bool InstallUpgradeService
        {
            get
            {
                return this.TryGetStringVariable("INSTALL_UPGRADE_SERVICE", out string value) && value == "1";
            }

            set
            {
                this.SetStringVariable("INSTALL_UPGRADE_SERVICE", value ? "1" : "0");
                this.OnPropertyChanged(nameof(this.InstallUpgradeService));
            }
        }

        /// <summary>
        /// Read-only: nothing in this class sets UPGRADE_SERVICE_STATE.
        /// </summary>
        public bool IsUpgradeServiceInstalled
        {
            get
            {
                // True only when the variable exists and equals the literal "5"; any other value,
                // or no variable at all, gives false.
                return this.TryGetStringVariable("UPGRADE_SERVICE_STATE", out string value) && value == "5";
            }
        }

        public string UpgradeServiceInstallDirectory
        {
            get
            {
                if (!this.TryGetStringVariable("UPGRADE_SERVICE_INSTALLFOLDER", out string value))
                {
                    return null;
                }

                return value;
            }

            set
            {
                this.SetStringVariable("UPGRADE_SERVICE_INSTALLFOLDER", value);
                this.OnPropertyChanged(nameof(this.UpgradeServiceInstallDirectory));
            }
        }

        /// <summary>
        /// Reports whether a path lies on a network location. It returns false for null, for a path
        /// that is not rooted after resolution, and whenever any step throws.
        /// </summary>
        private static bool IsNetworkDrive(string path)
        {
            try
            {
                if (path == null)
                {
                    return false;
                }

                // A relative path such as "data" is resolved against the process's current
                // directory, so the drive tested is that directory's drive.
                var fullPath = Path.GetFullPath(path);
                if (Path.IsPathRooted(fullPath))
                {
                    // DriveInfo does not take a share's root, such as \\server\share.
                    if (Uri.TryCreate(fullPath, UriKind.Absolute, out Uri uri) && uri.IsUnc)
                    {
                        // For example, \\host\share\dir parses as a UNC URI and returns true here
                        // without reaching DriveInfo.
                        return true;
                    }

                    // For a local path such as C:\Data, the root C:\ is passed to DriveInfo. A
                    // mapped letter whose DriveType is Network returns true, and a fixed disk
                    // returns false.
                    var driveInfo = new DriveInfo(Directory.GetDirectoryRoot(fullPath));
                    return driveInfo.DriveType == DriveType.Network;
                }

                return false;
            }
            catch (Exception)
            {
                // Any exception, for example from GetFullPath on a path with invalid characters,
                // is treated as not a network drive, so the indexer reports no network error for
                // that value.
                return false;
            }
        }
    }
}
