namespace Contrast.Bootstrapper.Application.Models
{
    /// <summary>
    /// The buttons of the message box that Burn asks for with an error (its UI hint, the Windows MessageBox values).
    /// </summary>
    public enum MsiEngineUiHint
    {
        /// <summary>
        /// Values match the Windows MessageBox button codes, since Burn's integer hint is cast
        /// straight to this enum.
        /// </summary>
        Ok = 0,
        OkCancel = 1,
        AbortRetryIgnore = 2,
        YesNoCancel = 3,
        YesNo = 4,
        RetryCancel = 5,
    }
}
