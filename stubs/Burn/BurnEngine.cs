// A stand-in for the WiX Burn engine, the native Windows program that hosts a bootstrapper application:
// it keeps the bundle's string variables in memory and supports nothing else.
namespace Burn
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Unlike the Burn engine, which supports all of these calls, this stub keeps only string
    /// variables; numeric and version variables, formatting, conditions, logging, detect, plan,
    /// apply and every other engine call throw NotSupportedException.
    /// </summary>
    public class BurnEngine : IBootstrapperEngine
    {
        private const int S_OK = 0;
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_NOTFOUND = unchecked((int)0x80070490);

        private readonly Dictionary<string, string> variables = new Dictionary<string, string>();

        /// <param name="variables">NAME=value pairs, as a bundle's command line sets them.</param>
        public BurnEngine(params string[] variables)
        {
            foreach (var variable in variables)
            {
                var parts = variable.Split('=', 2);
                this.variables[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
            }

            // Burn's managed host hands the application new Engine(pEngine), whose constructor is internal.
            this.Engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
        }

        public Engine Engine { get; }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!this.variables.TryGetValue(wzVariable, out string value))
            {
                return E_NOTFOUND;
            }

            if (wzValue == IntPtr.Zero || pcchValue < value.Length + 1)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }

            Marshal.Copy(value.ToCharArray(), 0, wzValue, value.Length);
            Marshal.WriteInt16(wzValue, value.Length * 2, 0);
            return S_OK;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            if (wzValue == IntPtr.Zero)
            {
                this.variables.Remove(wzVariable);
                return;
            }

            this.variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public void GetPackageCount(out int pcPackages)
        {
            throw new NotSupportedException();
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            throw new NotSupportedException();
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            throw new NotSupportedException();
        }

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            throw new NotSupportedException();
        }

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            throw new NotSupportedException();
        }

        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Burn writes such a message to the bundle log; this stub throws instead, so any code that
        /// logs through the engine fails when run under it.
        /// </summary>
        public void Log(LogLevel level, string wzMessage)
        {
            throw new NotSupportedException();
        }

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult)
        {
            throw new NotSupportedException();
        }

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult)
        {
            throw new NotSupportedException();
        }

        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash)
        {
            throw new NotSupportedException();
        }

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath)
        {
            throw new NotSupportedException();
        }

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword)
        {
            throw new NotSupportedException();
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            throw new NotSupportedException();
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            throw new NotSupportedException();
        }

        public void CloseSplashScreen()
        {
            throw new NotSupportedException();
        }

        public void Detect(IntPtr hwndParent)
        {
            throw new NotSupportedException();
        }

        public void Plan(LaunchAction action)
        {
            throw new NotSupportedException();
        }

        public int Elevate(IntPtr hwndParent)
        {
            throw new NotSupportedException();
        }

        public void Apply(IntPtr hwndParent)
        {
            throw new NotSupportedException();
        }

        public void Quit(int dwExitCode)
        {
            throw new NotSupportedException();
        }

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout)
        {
            throw new NotSupportedException();
        }
    }
}
