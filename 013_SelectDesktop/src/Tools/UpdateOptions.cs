namespace SelectDesktop.Tools
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class UpdateOptions
    {
    }

    /// <summary>
    /// The user's choice of how updates arrive, stored as its number in the UpdateOption setting
    /// (0, the setting's default, until the user has chosen).
    /// </summary>
    public enum UpdatePreference
    {
        NotSet = 0,
        AutoDownloadAutoInstall = 1,
        AutoDownloadPromptToInstall = 2,
        PromptToDownloadPromptToInstall = 3,
        NoUpdates = 4
    }

    /// <summary>
    /// The system-diagram values a user can pick for editing.
    /// </summary>
    public enum SystemVariables
    {
        SuctionLinePd,
        DischargeLinePd,
        LiquidTemperature,
        UsefulSuperheat,
        SuctionGasReturn,
        EviLiquidLineTempRise
    }
}
