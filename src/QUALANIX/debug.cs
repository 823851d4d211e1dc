/*
 * Holds static debugging switches read across the program. Each switch is set in code and defaults
 * to off. WarnOnDebugSettings reports, as an error, each switch that is currently on, so a debug
 * setting is not left active unnoticed.
 */
namespace QUALANIX
{
    public class debug
    {
        public static bool showEveryQuery = false;
        public static bool DebugMenuLink = false;
        /// <summary>
        /// Not checked by WarnOnDebugSettings.
        /// </summary>
        public static double queryDurationWarning = 21.0;
        public static bool showProviderReportQueries = false;
        public static bool showAreaReportQueries = false;
        public static bool showIAmAts = false;
        public static bool showMappingDetails = false;
        public static bool skipIndicatorFlagging = false;
        public static bool debugDefaultSkipSplashes = false;
        /// <summary>
        /// 0 means off; any other value replaces the configured row limit in the readability check.
        /// </summary>
        public static int MaxLinesToRead = 0;
        public static bool UseSASHeadersOnOutput = false;

        /// <summary>
        /// Checks every switch except queryDurationWarning and shows one error for each switch that
        /// is on. Several errors can therefore appear in a row.
        /// </summary>
        public static void WarnOnDebugSettings()
        {
            if (debug.showEveryQuery) { global.Logger.ShowError("showEveryQuery is on"); }
            if (debug.skipIndicatorFlagging) { global.Logger.ShowError("skipIndicatorFlagging is on"); }
            if (debug.showProviderReportQueries) { global.Logger.ShowError("showProviderReportQueries is on"); }
            if (debug.showAreaReportQueries) { global.Logger.ShowError("showAreaReportQueries is on"); }
            if (debug.showMappingDetails) { global.Logger.ShowError("showMappingDetails is on"); }
            if (debug.debugDefaultSkipSplashes) { global.Logger.ShowError("debugDefaultSkipSplashes is on"); }
            if (debug.DebugMenuLink) { global.Logger.ShowError("DebugMenuLinkis on"); }
            if (debug.UseSASHeadersOnOutput) { global.Logger.ShowError("UseSASHeadersOnOutput is on"); }
            if (debug.showIAmAts) { global.Logger.ShowError("showIAmAts is on"); }
            // For this numeric switch, any nonzero value counts as on.
            if (debug.MaxLinesToRead != 0) { global.Logger.ShowError("MaxLinesToRead is on"); }
        }
    }
}
