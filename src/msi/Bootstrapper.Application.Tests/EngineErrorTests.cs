/*
 * Checks that the fields of a Burn error event carry over into an EngineError, with the integer UI
 * hint read as the message box buttons it names.
 */
namespace Contrast.Bootstrapper.Application.Tests
{
    using Contrast.Bootstrapper.Application.Models;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Xunit;

    public class EngineErrorTests
    {
        [Fact]
        public void UiHintOfBurnsErrorNamesItsButtons()
        {
            // MB_RETRYCANCEL, as Burn sends it with a Windows Installer error.
            var e = new ErrorEventArgs(ErrorType.WindowsInstaller, "ContrastAgent", 1603, "Fatal error during installation.", 5, new string[0], 0);

            // The cast maps the hint number straight to the enum member with the same value, so 5
            // becomes RetryCancel.
            var error = new EngineError { ErrorType = e.ErrorType, ErrorCode = e.ErrorCode, UiHint = (MsiEngineUiHint)e.UIHint, PackageId = e.PackageId, HumanReadableMessage = e.ErrorMessage };

            Assert.Equal(MsiEngineUiHint.RetryCancel, error.UiHint);
            Assert.Equal(ErrorType.WindowsInstaller, error.ErrorType);
        }
    }
}
