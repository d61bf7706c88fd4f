/*
 * Exposes localized texts as read-only static string properties, each looking itself up by key in
 * one shared resource manager with the culture held in the static Culture property. Nothing is
 * cached: each property read calls Get, which asks the resource manager again, so setting Culture
 * takes effect on the next read of any property. Culture should be set before the first texts are
 * read if they are to appear in that language; while it is unset, the lookup follows the thread's
 * UI culture.
 */
namespace Telbebex.WarehouseProPhone.WPF.App
{
    using System.Globalization;
    using Telbebex.WarehouseProPhone.Windows.Localization;

    /// <summary>
    /// The program's texts, read from the Localization resources of
    /// Telbebex.WarehouseProPhone.Windows.Localization in the culture of Culture. The view
    /// models bind to it through their Localization property. It stands in this namespace, which
    /// encloses the view models, so that their "using System.Windows" does not bring
    /// System.Windows.Localization in its place.
    /// </summary>
    public class Localization
    {
        /// <summary>
        /// Shared by all properties and all threads. Null, its default, makes
        /// ResourceManager.GetString use the current thread's CurrentUICulture. A culture with no
        /// resources of its own falls back through its parent cultures to the neutral resources.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Single lookup point for every property below. Each property passes its own name as the
        /// key, so the string literal and the resource key must match exactly, because the lookup
        /// is case-sensitive.
        /// </summary>
        private static string Get(string name)
        {
            // Returns null when no resource carries the name, either in the culture or in any
            // culture it falls back to. A misspelled key therefore shows up as empty text rather
            // than as an error.
            return LocalizationManager.ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Like every property here, this getter re-reads the resource each time and holds no value
        /// of its own.
        /// </summary>
        public static string App_ProductName { get { return Get("App_ProductName"); } }

        public static string App_msgError_Text { get { return Get("App_msgError_Text"); } }

        public static string App_msgWarning_Text { get { return Get("App_msgWarning_Text"); } }

        /// <summary>
        /// Keys follow a screen_control_Text pattern; keep it when adding one. Also add the
        /// matching entry to every resource culture, or that culture falls back to the neutral
        /// text.
        /// </summary>
        public static string LicenseActionChooseUC_lblHeader_Text { get { return Get("LicenseActionChooseUC_lblHeader_Text"); } }

        public static string LicenseActionChooseUC_lblHeaderSubline_Text { get { return Get("LicenseActionChooseUC_lblHeaderSubline_Text"); } }

        /// <summary>
        /// A few keys, such as this one, lack the _Text ending. The property name still copies the
        /// key exactly, because Get only ever receives the literal.
        /// </summary>
        public static string LicenseActionChooseUC_msgLicenseTransfer { get { return Get("LicenseActionChooseUC_msgLicenseTransfer"); } }

        public static string LicenseActionChooseUC_rbLicense_Text { get { return Get("LicenseActionChooseUC_rbLicense_Text"); } }

        public static string LicenseActionChooseUC_rbDelete_Text { get { return Get("LicenseActionChooseUC_rbDelete_Text"); } }

        public static string LicenseAgreementUC_lblHeader_Text { get { return Get("LicenseAgreementUC_lblHeader_Text"); } }

        public static string LicenseAgreementUC_lblHeaderSubline_Text { get { return Get("LicenseAgreementUC_lblHeaderSubline_Text"); } }

        public static string LicenseAgreementUC_lblLicenseAgreement_Text { get { return Get("LicenseAgreementUC_lblLicenseAgreement_Text"); } }

        public static string LicenseAgreementUC_chkAccept_Text { get { return Get("LicenseAgreementUC_chkAccept_Text"); } }

        public static string LicenseAgreementUC_btnPrint_Text { get { return Get("LicenseAgreementUC_btnPrint_Text"); } }

        public static string LicenseDeleteUC_lblHeader_Text { get { return Get("LicenseDeleteUC_lblHeader_Text"); } }

        public static string LicenseDeleteUC_lblHeaderSubline_Text { get { return Get("LicenseDeleteUC_lblHeaderSubline_Text"); } }

        public static string LicenseDeleteUC_btnCopy_Text { get { return Get("LicenseDeleteUC_btnCopy_Text"); } }

        public static string LicenseProductUC_lblHeader_Text { get { return Get("LicenseProductUC_lblHeader_Text"); } }

        public static string LicenseProductUC_lblHeaderSubline_Text { get { return Get("LicenseProductUC_lblHeaderSubline_Text"); } }

        public static string LicenseProductUC_lblSerialNumber_Text { get { return Get("LicenseProductUC_lblSerialNumber_Text"); } }

        public static string LicenseProductUC_lblLicenseNumber_Text { get { return Get("LicenseProductUC_lblLicenseNumber_Text"); } }

        public static string LicenseProductUC_msgInvalidLicenseNumber_Text { get { return Get("LicenseProductUC_msgInvalidLicenseNumber_Text"); } }

        /// <summary>
        /// These are static properties with no change notification. A WPF binding that has already
        /// read one will not refresh when Culture changes; the screen has to read it again.
        /// </summary>
        public static string LicensingWindow_Title { get { return Get("LicensingWindow_Title"); } }

        public static string LicensingWindow_btnBack_Text { get { return Get("LicensingWindow_btnBack_Text"); } }

        public static string LicensingWindow_btnCancel_Text { get { return Get("LicensingWindow_btnCancel_Text"); } }

        public static string LicensingWindow_btnFinish_Text { get { return Get("LicensingWindow_btnFinish_Text"); } }

        public static string LicensingWindow_btnNext_Text { get { return Get("LicensingWindow_btnNext_Text"); } }

        public static string MainWindow_Title { get { return Get("MainWindow_Title"); } }

        public static string MainWindow_miSettings_Text { get { return Get("MainWindow_miSettings_Text"); } }

        public static string MainWindow_miLicensing_Text { get { return Get("MainWindow_miLicensing_Text"); } }

        public static string MainWindow_miAbout_Text { get { return Get("MainWindow_miAbout_Text"); } }

        public static string MainWindow_miExit_Text { get { return Get("MainWindow_miExit_Text"); } }

        public static string MainWindow_lblServiceStatus_Text { get { return Get("MainWindow_lblServiceStatus_Text"); } }

        public static string MainWindow_lblPort_Text { get { return Get("MainWindow_lblPort_Text"); } }

        public static string MainWindow_lblDatabase_Text { get { return Get("MainWindow_lblDatabase_Text"); } }

        public static string MainWindow_lblLicenses_Text { get { return Get("MainWindow_lblLicenses_Text"); } }

        public static string MainWindow_lblAllowedDevices_Text { get { return Get("MainWindow_lblAllowedDevices_Text"); } }

        public static string MainWindow_btnDelete_Text { get { return Get("MainWindow_btnDelete_Text"); } }

        /// <summary>
        /// Four separate keys share this prefix. Which one is read is decided outside this class,
        /// which keeps no state besides Culture.
        /// </summary>
        public static string MainWindow_btnStartStopService_Install_Text { get { return Get("MainWindow_btnStartStopService_Install_Text"); } }

        public static string MainWindow_btnStartStopService_Resume_Text { get { return Get("MainWindow_btnStartStopService_Resume_Text"); } }

        public static string MainWindow_btnStartStopService_Start_Text { get { return Get("MainWindow_btnStartStopService_Start_Text"); } }

        public static string MainWindow_btnStartStopService_Stop_Text { get { return Get("MainWindow_btnStartStopService_Stop_Text"); } }

        public static string MainWindow_msgFailToInstallService_Text { get { return Get("MainWindow_msgFailToInstallService_Text"); } }

        public static string MainWindow_msgFailToResumeService_Text { get { return Get("MainWindow_msgFailToResumeService_Text"); } }

        public static string MainWindow_msgFailToStartService_Text { get { return Get("MainWindow_msgFailToStartService_Text"); } }

        public static string MainWindow_msgFailToStopService_Text { get { return Get("MainWindow_msgFailToStopService_Text"); } }

        public static string MainWindow_msgInvalidHashPassword { get { return Get("MainWindow_msgInvalidHashPassword"); } }

        public static string MainWindow_msgMustConfigure_Text { get { return Get("MainWindow_msgMustConfigure_Text"); } }

        public static string MainWindow_msgTrialVersionExpired_Text { get { return Get("MainWindow_msgTrialVersionExpired_Text"); } }

        public static string MainWindow_msgTrialVersion_Text { get { return Get("MainWindow_msgTrialVersion_Text"); } }

        public static string MainWindow_msgUpdateLicense_Text { get { return Get("MainWindow_msgUpdateLicense_Text"); } }

        public static string MainWindow_prmptHashPassword_Text { get { return Get("MainWindow_prmptHashPassword_Text"); } }

        public static string MainWindow_prmptHashPassword_Title { get { return Get("MainWindow_prmptHashPassword_Title"); } }

        /// <summary>
        /// The prefix here is MainWindowsViewModel rather than MainWindow. The property keeps that
        /// spelling because it must equal the key.
        /// </summary>
        public static string MainWindowsViewModel_msgErrorAddingFirewallException_Text { get { return Get("MainWindowsViewModel_msgErrorAddingFirewallException_Text"); } }

        public static string SQLServerSettingsUC_lblHeader_Text { get { return Get("SQLServerSettingsUC_lblHeader_Text"); } }

        public static string SQLServerSettingsUC_lblHeaderSubline_Text { get { return Get("SQLServerSettingsUC_lblHeaderSubline_Text"); } }

        public static string SQLServerSettingsUC_lblServerName_Text { get { return Get("SQLServerSettingsUC_lblServerName_Text"); } }

        public static string SQLServerSettingsUC_lblUserName_Text { get { return Get("SQLServerSettingsUC_lblUserName_Text"); } }

        public static string SQLServerSettingsUC_lblPassword_Text { get { return Get("SQLServerSettingsUC_lblPassword_Text"); } }

        /// <summary>
        /// Strings are looked up on every access, so a getter that runs often, as in a binding that
        /// refreshes, repeats the resource lookup each time.
        /// </summary>
        public static string SQLServerSettingsUC_lblDatabase_Text { get { return Get("SQLServerSettingsUC_lblDatabase_Text"); } }

        public static string SQLServerSettingsUC_lblLanguage_Text { get { return Get("SQLServerSettingsUC_lblLanguage_Text"); } }

        public static string SQLServerSettingsUC_msgConnectionFailed_Text { get { return Get("SQLServerSettingsUC_msgConnectionFailed_Text"); } }

        public static string SQLServerSettingsUC_msgErrorStartingService_Text { get { return Get("SQLServerSettingsUC_msgErrorStartingService_Text"); } }

        public static string SQLServerSettingsUC_msgFailToInstallService_Text { get { return Get("SQLServerSettingsUC_msgFailToInstallService_Text"); } }

        /// <summary>
        /// The SetupWindow and LicensingWindow groups carry separate keys for buttons named alike,
        /// so each group can be translated on its own.
        /// </summary>
        public static string SetupWindow_Title { get { return Get("SetupWindow_Title"); } }

        public static string SetupWindow_btnBack_Text { get { return Get("SetupWindow_btnBack_Text"); } }

        public static string SetupWindow_btnCancel_Text { get { return Get("SetupWindow_btnCancel_Text"); } }

        public static string SetupWindow_btnFinish_Text { get { return Get("SetupWindow_btnFinish_Text"); } }

        public static string SetupWindow_btnNext_Text { get { return Get("SetupWindow_btnNext_Text"); } }

        public static string AboutWindow_Title { get { return Get("AboutWindow_Title"); } }

        public static string AboutWindow_lblVersion_Text { get { return Get("AboutWindow_lblVersion_Text"); } }

        /// <summary>
        /// Read by PromptDialog when it builds its buttons, so the dialog shows them in the
        /// language set in Culture at that moment.
        /// </summary>
        public static string PromptDialog_btnOK_Text { get { return Get("PromptDialog_btnOK_Text"); } }

        public static string PromptDialog_btnCancel_Text { get { return Get("PromptDialog_btnCancel_Text"); } }
    }
}
