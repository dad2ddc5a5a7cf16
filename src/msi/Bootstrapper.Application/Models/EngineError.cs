/*
 * Carries one engine error: its readable message, numeric code, UI hint, error kind and the
 * identifier of the package it concerns.
 */
namespace Contrast.Bootstrapper.Application.Models
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class EngineError
    {
        public string HumanReadableMessage { get; set; }

        public int ErrorCode { get; set; }

        public MsiEngineUiHint UiHint { get; set; }

        public ErrorType ErrorType { get; set; }

        public string PackageId { get; set; }
    }
}
