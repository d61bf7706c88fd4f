/*
 * Drives the main window of a configuration tool for a Windows service: it shows and changes the
 * service's state, shows the license count, opens the service port in the firewall, and removes
 * devices from the allowed list. WindowLoaded starts everything. It reads the port from the
 * service's config file and loads the encrypted XML settings on a worker task, then runs the
 * license prompts. It also starts one timer for the clock and one that polls the service status
 * every two seconds. A file watcher reloads the settings whenever the settings file is written,
 * and a static AutoResetEvent lets only one reload run at a time. DeleteItem writes that file
 * back, which in turn fires the watcher.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.IO.Ports;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.Models;
using Telbebex.WarehouseProPhone.WPF.App.Views;
using Telbebex.WarehouseProPhone.Windows.Security;

#endregion Using Directives

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels
{
    public partial class MainWindowViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Last state read from ServiceInstaller; it is changed only through ServiceStatus, so the
        /// button text and the button's enabled state stay in step with it.
        /// </summary>
        private ServiceState serviceStatus;
        private ICommand windowLoadedCommand;
        private ICommand menuItemSettingsClickCommand;
        private ICommand menuItemLicensingClickCommand;
        private ICommand startStopServiceButtonCommand;
        private ICommand menuItemExitClickCommand;
        private ICommand deleteItemCommand;
        private DispatcherTimer serviceStatusTimer;
        private DispatcherTimer currentDateTimeTimer;
        private Settings currentSettings;
        private string sqlServerName;
        private string sqlUserName;
        private string sqlPassword;
        private string selectedSQLDataBase;
        /// <summary>
        /// The encrypted settings file sits beside the executing assembly. LoadSettings reads it,
        /// DeleteItem rewrites it, and the watcher set up in WindowLoaded watches it.
        /// </summary>
        private string settingsFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Telbebex.WarehouseProPhone.Security.dat";
        /// <summary>
        /// Created in WindowLoaded and held here so the watcher stays referenced for as long as the
        /// view model lives.
        /// </summary>
        private FileSystemWatcher settingsWatcher;
        /// <summary>
        /// Backs AllowedDevices; it is replaced on every settings load and on every delete.
        /// </summary>
        private List<Device> allowedDevices;

        private Localization localization;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Localized strings used by every message box and by the button text; the instance is
        /// created on first access and then reused.
        /// </summary>
        public Localization Localization
        {
            get
            {
                if (localization == null)
                {
                    localization = new Localization();
                }

                return this.localization;
            }
        }

        #region ServiceStatus

        /// <summary>
        /// Static and created signaled, so the first settings reload runs at once and each later
        /// one waits for the previous one to finish; being static, it is shared by every instance.
        /// AutoResetEvent has no thread affinity, so the Set in the watcher handlers works even
        /// when the await resumes on another thread.
        /// </summary>
        private static AutoResetEvent autoEvent = new AutoResetEvent(true);

        public ServiceState ServiceStatus
        {
            get { return serviceStatus; }
            set
            {
                // The guard means the two-second poll raises events only when the state really
                // changes.
                if (value != serviceStatus)
                {
                    serviceStatus = value;
                    NotifyPropertyChanged("ServiceStatus");
                    // The button text is derived from ServiceStatus, so it is notified together
                    // with it; RaiseCanExecuteChanged makes WPF re-run the command's enabled
                    // predicate.
                    NotifyPropertyChanged("StartStopServiceButtonText");
                    ((DelegateCommand)StartStopServiceButtonCommand).RaiseCanExecuteChanged();
                }
            }
        }

        #endregion ServiceStatus

        #region AllowedDevices

        public List<Device> AllowedDevices
        {
            get { return allowedDevices; }
            set
            {
                // This is a reference comparison, so a list changed in place counts as unchanged;
                // DeleteItem assigns a fresh copy for that reason.
                if (value != allowedDevices)
                {
                    allowedDevices = value;
                    NotifyPropertyChanged("AllowedDevices");
                }
            }
        }

        #endregion AllowedDevices

        #region SelectedSQLDataBase

        public string SelectedSQLDataBase
        {
            get { return selectedSQLDataBase; }
            set
            {
                if (value != selectedSQLDataBase)
                {
                    selectedSQLDataBase = value;
                    NotifyPropertyChanged("SelectedSQLDataBase");
                }
            }
        }
        #endregion SelectedSQLDataBase

        #region Port
        /// <summary>
        /// Read-only view of AppSettingsManager.ServicePort; nothing notifies on its own, so
        /// WindowLoaded raises Port's change after reading the config file.
        /// </summary>
        public int Port 
        {
            get { return AppSettingsManager.ServicePort; }
        }
        #endregion Port

        #region NumberOfLicenses
        /// <summary>
        /// Refilled from Licensing.GetNumberOfLicenses after each licensing dialog and at the end
        /// of startup; because the property has no setter, every writer raises
        /// NotifyPropertyChanged itself.
        /// </summary>
        private int numberOfLicenses = 0;

        public int NumberOfLicenses
        {
            get { return numberOfLicenses; }
        }
        #endregion NumberOfLicenses

        #region ICommands

        #region WindowLoadedCommand

        /// <summary>
        /// Each command is built on first access and then reused, so a binding always gets the same
        /// instance.
        /// </summary>
        public ICommand WindowLoadedCommand
        {
            get
            {
                if (windowLoadedCommand == null)
                {
                    windowLoadedCommand = new DelegateCommand(WindowLoaded);
                }

                return windowLoadedCommand;
            }
        }

        #endregion WindowLoadedCommand

        #region MenuItemSettingsClickCommand

        public ICommand MenuItemSettingsClickCommand
        {
            get
            {
                if (menuItemSettingsClickCommand == null)
                {
                    menuItemSettingsClickCommand = new DelegateCommand(MenuItemSettingsClick);
                }

                return menuItemSettingsClickCommand;
            }
        }

        #endregion MenuItemSettingsClickCommand

        #region MenuItemLicensingClickCommand

        public ICommand MenuItemLicensingClickCommand
        {
            get
            {
                if (menuItemLicensingClickCommand == null)
                {
                    menuItemLicensingClickCommand = new DelegateCommand(MenuItemLicensingClick);
                }

                return menuItemLicensingClickCommand;
            }
        }

        #endregion MenuItemLicensingClickCommand

        #region StartStopServiceButtonCommand

        public ICommand StartStopServiceButtonCommand
        {
            get
            {
                if (startStopServiceButtonCommand == null)
                {
                    // Enabled only in settled states: any Pending state or Unknown disables the
                    // button, so no second action is sent while the service is changing;
                    // ServiceStatus's setter asks WPF to re-check this.
                    startStopServiceButtonCommand = new DelegateCommand(StartStopServiceButtonClick, o => ServiceStatus != ServiceState.ContinuePending && ServiceStatus != ServiceState.PausePending && ServiceStatus != ServiceState.StartPending && ServiceStatus != ServiceState.StopPending && ServiceStatus != ServiceState.Unknown);
                }

                return startStopServiceButtonCommand;
            }
        }

        #endregion StartStopServiceButtonCommand

        #region DeleteItemCommand
        /// <summary>
        /// Runs DeleteItem with the command parameter, which DeleteItem acts on only when it is a
        /// Device.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                if (deleteItemCommand == null)
                {
                    deleteItemCommand = new DelegateCommand(DeleteItem);
                }

                return deleteItemCommand;
            }
        }
        #endregion DeleteItemCommand

        #endregion ICommands


        #region StartStopServiceButtonText

        /// <summary>
        /// The text of the start/stop service button
        /// </summary>
        public string StartStopServiceButtonText
        {
            get
            {
                // Each settled state maps to the action StartStopServiceButtonClick takes for it.
                // NotFound and every unlisted state show the install text, but the click handler
                // installs only on NotFound.
                switch (ServiceStatus)
                {
                    case ServiceState.NotFound:
                        return Localization.MainWindow_btnStartStopService_Install_Text;
                    case ServiceState.Stopped:
                        return Localization.MainWindow_btnStartStopService_Start_Text;
                    case ServiceState.Running:
                        return Localization.MainWindow_btnStartStopService_Stop_Text;
                    case ServiceState.Paused:
                        return Localization.MainWindow_btnStartStopService_Resume_Text;
                    default:
                        return Localization.MainWindow_btnStartStopService_Install_Text;
                }
            }
        }

        #endregion StartStopServiceButtonText

        /// <summary>
        /// Returns the current date and time in text format
        /// </summary>
        public string CurrentDateTime
        {
            get
            {
                // Uses the current culture's default format; the one-second timer in WindowLoaded
                // raises this property's change so the shown time refreshes.
                return DateTime.Now.ToString();
            }
        }

        #endregion Public Properties

        #region Constructor

        #endregion Constructor

        #region Public Methods

        #region Window Loaded Event

        /// <summary>
        /// Occurs when the main window is loaded
        /// and starts all necessary methods
        /// </summary>
        /// <param name="o">Sender object.</param>
        private void WindowLoaded(object o)
        {
            try
            {
                //Get license status.
                var dispatcher = Dispatcher.CurrentDispatcher;
                // The dispatcher above is captured while still on the UI thread. The license
                // status is read once here and reused in the continuation: -1, -2 and 0 each lead
                // to a different prompt, and any other value leads to none.
                int licenseStatus = Licensing.GetLicenseStatus();

                // Every ServiceInstaller call below, and the status timer, uses this name, so it
                // is set before the first status read.
                AppSettingsManager.ServiceName = "WarehouseProPhoneService";
                // GetServicePort throws if the config file is missing or the port text won't
                // parse; the catch at the end then shows the message, and the timers and the
                // watcher are never started.
                AppSettingsManager.ServicePort = GetServicePort();

                // Port has no setter, so its change is raised by hand once the port is known.
                dispatcher.BeginInvoke(new Action(() =>
                {
                    this.NotifyPropertyChanged("Port");
                }));

                // ContinueWith has no scheduler here, so the continuation runs on a thread-pool
                // thread after the settings load; dialogs that need an owner go through the
                // captured dispatcher. The surrounding try covers only the synchronous setup, not
                // this continuation.
                LoadSettings().ContinueWith(t =>
                {
                    // If any of the four connection values is still empty (nothing loaded yet, or
                    // the file was unreadable), configuration is demanded before the license
                    // prompts.
                    if (string.IsNullOrEmpty(sqlServerName) || string.IsNullOrEmpty(sqlUserName) || string.IsNullOrEmpty(sqlPassword) || string.IsNullOrEmpty(selectedSQLDataBase))
                    {
                        // The service is stopped while any connection value is missing.
                        ServiceInstaller.StopService(AppSettingsManager.ServiceName);
                        MessageBox.Show(Localization.MainWindow_msgMustConfigure_Text, Localization.App_msgWarning_Text); 
                        // The settings step and the license prompts are queued as one action on
                        // the UI thread, so MenuItemSettingsClick runs before any license dialog.
                        dispatcher.BeginInvoke(new Action(() =>
                        {
                            MenuItemSettingsClick(null);

                            if (licenseStatus == -1)
                            {
                                MessageBox.Show(Localization.MainWindow_msgTrialVersionExpired_Text, Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                                // Opened with true here, unlike the menu path, which passes false;
                                // the main window owns the dialog.
                                LicensingWindow licensingWindow = new LicensingWindow(true);
                                licensingWindow.Owner = System.Windows.Application.Current.MainWindow;
                                licensingWindow.ShowDialog();

                                // The count is re-read once the modal dialog closes, since
                                // licenses may have changed in it.
                                numberOfLicenses = Licensing.GetNumberOfLicenses();
                                NotifyPropertyChanged("NumberOfLicenses");
                            }
                            else if (licenseStatus == -2)
                            {
                                MessageBox.Show(Localization.MainWindow_msgUpdateLicense_Text, Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                                LicensingWindow licensingWindow = new LicensingWindow(true);
                                licensingWindow.Owner = System.Windows.Application.Current.MainWindow;
                                licensingWindow.ShowDialog();

                                numberOfLicenses = Licensing.GetNumberOfLicenses();
                                NotifyPropertyChanged("NumberOfLicenses");
                            }
                            else if (licenseStatus == 0)
                            {
                                // In the trial case, answering Yes opens the same licensing dialog
                                // as the menu item.
                                if (MessageBox.Show(Localization.MainWindow_msgTrialVersion_Text, Localization.App_msgWarning_Text, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                                {
                                    MenuItemLicensingClick(null);
                                }
                            }
                        }));
                    }
                    else
                    {
                        Microsoft.Win32.RegistryKey key;
                        // Opens or creates a key under HKLM, under Wow6432Node on 64-bit systems,
                        // with a subkey taken from Licensing.VGUIDS when that dictionary holds the
                        // looked-up entry; CreateSubKey needs write access to HKLM.
                        key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\" + (Environment.Is64BitOperatingSystem ? 
                            "Wow6432Node\\" : "") + "Telbebex\\Warehouse Pro Phone Phone 7 Configuration Application" + 
                            (Licensing.VGUIDS.ContainsKey("3.07.012") ? "\\" + 
                            Licensing.VGUIDS["3.07.012"] : ""));

                        // When an Updated value exists, it is deleted first, so this runs once per
                        // value, and then the installed service is uninstalled; the status poll
                        // then shows the result.
                        if (key.GetValue("Updated") != null)
                        {
                            key.DeleteValue("Updated");

                            ServiceInstaller.Uninstall(AppSettingsManager.ServiceName);
                        }
                        key.Close();

                        // In this branch the message boxes are shown straight from the worker
                        // thread, and only the licensing dialogs go through the dispatcher.
                        if (licenseStatus == -1)
                        {
                            MessageBox.Show(Localization.MainWindow_msgTrialVersionExpired_Text, Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                            dispatcher.BeginInvoke(new Action(() =>
                           {
                               LicensingWindow licensingWindow = new LicensingWindow(true);
                               licensingWindow.Owner = System.Windows.Application.Current.MainWindow;
                               licensingWindow.ShowDialog();

                               numberOfLicenses = Licensing.GetNumberOfLicenses();
                               NotifyPropertyChanged("NumberOfLicenses");
                           }));
                        }
                        else if (licenseStatus == -2)
                        {
                            MessageBox.Show(Localization.MainWindow_msgUpdateLicense_Text, Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                            dispatcher.BeginInvoke(new Action(() =>
                            {
                                LicensingWindow licensingWindow = new LicensingWindow(true);
                                licensingWindow.Owner = System.Windows.Application.Current.MainWindow;
                                licensingWindow.ShowDialog();

                                numberOfLicenses = Licensing.GetNumberOfLicenses();
                                NotifyPropertyChanged("NumberOfLicenses");
                            }));
                        }
                        else if (licenseStatus == 0)
                        {
                            if (MessageBox.Show(Localization.MainWindow_msgTrialVersion_Text, Localization.App_msgWarning_Text, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                            {
                                dispatcher.BeginInvoke(new Action(() =>
                                {
                                    MenuItemLicensingClick(null);
                                }));
                            }
                        }
                    }

                    // Runs in both branches after the prompts are queued; AddFirewallException
                    // reports its own failures and does not throw.
                    AddFirewallException();

                    // A final refresh that runs even when no dialog was shown; queued dialogs may
                    // still be open at this point, and those paths refresh again when they close.
                    numberOfLicenses = Licensing.GetNumberOfLicenses();
                    NotifyPropertyChanged("NumberOfLicenses");
                });

                #region Timer Set Current Date/Time

                // DispatcherTimer ticks run on the UI dispatcher, so these notifications are
                // raised on the UI thread.
                currentDateTimeTimer = new DispatcherTimer();
                currentDateTimeTimer.Interval = TimeSpan.FromSeconds(1);
                currentDateTimeTimer.Tick += delegate(object s, EventArgs args)
                {
                    NotifyPropertyChanged("CurrentDateTime");
                };
                currentDateTimeTimer.Start();

                #endregion Timer Set Current Date/Time

                // The status is read once before polling starts, so the button is correct at once
                // rather than after the first two-second tick.
                ServiceStatus = ServiceInstaller.GetServiceStatus(AppSettingsManager.ServiceName);
                serviceStatusTimer = new DispatcherTimer();
                serviceStatusTimer.Interval = TimeSpan.FromSeconds(2);
                serviceStatusTimer.Tick += GetServiceStatus;
                serviceStatusTimer.Start();
                
                // Watches only the settings file's own name in its directory, and only for
                // last-write changes.
                settingsWatcher = new FileSystemWatcher();
                settingsWatcher.Path = Path.GetDirectoryName(settingsFilePath);
                settingsWatcher.Filter = Path.GetFileName(settingsFilePath);
                settingsWatcher.NotifyFilter = NotifyFilters.LastWrite;
                settingsWatcher.IncludeSubdirectories = false;
                // A single save can raise several Changed events; each handler waits on autoEvent,
                // so reloads run one after another rather than overlapping.
                settingsWatcher.Changed += async delegate(object s, FileSystemEventArgs e)
                {
                    try
                    {
                        // WaitOne blocks the watcher's thread-pool thread, not the UI thread.
                        autoEvent.WaitOne();
                        await LoadSettings();
                    }
                    finally
                    {
                        autoEvent.Set();
                    }
                };
                // Created covers the file appearing after startup, such as the first save when no
                // file existed at load.
                settingsWatcher.Created += async delegate(object s, FileSystemEventArgs e)
                {
                    try
                    {
                        autoEvent.WaitOne();
                        await LoadSettings();
                    }
                    finally
                    {
                        autoEvent.Set();
                    }
                };
                // Events start flowing only here, after both handlers are attached.
                settingsWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                // Any failure in the synchronous setup lands here, and the steps after the failing
                // one are skipped.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion Window Loaded Event

        #region Firewall Exception

        /// <summary>
        /// Adds firewall exception for the service in Windows 7 and higher
        /// </summary>
        private void AddFirewallException()
        {
            // Create the FwMgr type that is accessed based on the Firewall's progID  
            Type tNetFwMgr = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);

            // With false, GetTypeFromProgID returns null when the ProgID isn't registered;
            // CreateInstance then throws, and the catch shows the warning, as it does for any COM
            // failure.
            try
            {
                // Instantiate the Firewall manager object.
                NetFwTypeLib.INetFwMgr fwMgr = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(tNetFwMgr);
                // Only the current profile is checked; when its firewall is off, nothing is added.
                bool isFirewallOn = fwMgr.LocalPolicy.CurrentProfile.FirewallEnabled;

                if (isFirewallOn)
                {
                    // Process what to do when the firewall is active.
                    foreach (NetFwTypeLib.INetFwOpenPort op in fwMgr.LocalPolicy.CurrentProfile.GloballyOpenPorts)
                    {
                        // An existing entry counts only if the port, the any-IP-version setting
                        // and TCP all match. A match is re-enabled when needed, and the method
                        // returns without adding a duplicate.
                        if (op.Port == AppSettingsManager.ServicePort && op.IpVersion == NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY && 
                            op.Protocol == NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP)
                        {
                            if (!op.Enabled)
                            {
                                op.Enabled = true;
                            }

                            return;
                        }
                    }

                    // No matching entry was found, so a new globally open port is created for all
                    // scopes and for any IP version.
                    NetFwTypeLib.INetFwOpenPort port = (NetFwTypeLib.INetFwOpenPort)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwOpenPort", false));
                    port.Port = AppSettingsManager.ServicePort;
                    port.Enabled = true;
                    port.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    port.IpVersion = NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    port.Name = "Warehouse Pro Phone Service";

                    // Adding the entry to the current profile's list is what registers it with the
                    // firewall.
                    fwMgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(port);
                }
            }
            catch (Exception)
            {
                // Replaces the literal 8732 in the localized text, which is also GetServicePort's
                // fallback, with the configured port; with port 9000, the message shows 9000.
                MessageBox.Show(Localization.MainWindowsViewModel_msgErrorAddingFirewallException_Text.Replace("8732", AppSettingsManager.ServicePort.ToString()), 
                    Localization.App_msgWarning_Text, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
        }

        #endregion Firewall Exception

        #region Licensing section

        /// <summary>
        /// Shows window with licensing details.
        /// </summary>
        private void MenuItemLicensingClick(object o)
        {
            // Opened with false, unlike the startup paths; the count is re-read after the modal
            // dialog closes.
            LicensingWindow licensingWindow = new LicensingWindow(false);
            licensingWindow.Owner = System.Windows.Application.Current.MainWindow;
            licensingWindow.ShowDialog();

            numberOfLicenses = Licensing.GetNumberOfLicenses();
            NotifyPropertyChanged("NumberOfLicenses");
        }

        #endregion Licensing section

        #region Load Settings

        /// <summary>
        /// Load the service setting from the encrypted settings file
        /// </summary>
        private async Task LoadSettings()
        {
            // Reading, decrypting and parsing all run on a worker thread. Any error inside is
            // swallowed, so awaiting callers always continue and see the values from the last
            // successful load, which are null on a first start.
            await Task.Run(() =>
            {
                if (File.Exists(settingsFilePath))
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                        MemoryStream stream = new MemoryStream();
                        TextWriter writer = new StreamWriter(stream);
                        // The whole file text is decrypted first, and the result is what the
                        // XmlSerializer parses.
                        writer.Write(Crypto.AesDecryptor(File.ReadAllText(settingsFilePath)));
                        writer.Flush();
                        writer.Close();
                        stream.Position = 0;
                        currentSettings = (Settings)serializer.Deserialize(stream);
                        // The connection fields are set directly; the two bound values go through
                        // their setters to raise change notifications, and the language goes to
                        // AppSettingsManager.
                        sqlServerName = currentSettings.SqlServerName;
                        sqlUserName = currentSettings.SqlUserName;
                        sqlPassword = currentSettings.SqlPassword;
                        SelectedSQLDataBase = currentSettings.SelectedSQLDataBase;
                        AllowedDevices = currentSettings.AllowedDevices;
                        AppSettingsManager.SelectedLanguage = currentSettings.Language;
                    }
                    catch
                    {
                        //Invalid settings file
                    }
                }
            });
        }

        #endregion Load Settings

        #region Get Service Status

        /// <summary>
        /// Shows the service status
        /// </summary>
        private void GetServiceStatus(object sender, EventArgs args)
        {
            // Tick handler of the two-second timer; assigning through the setter raises events
            // only when the state changed.
            ServiceStatus = ServiceInstaller.GetServiceStatus(AppSettingsManager.ServiceName);
        }

        #endregion Get Service Status

        #region Actions From Service Installer

        #region Get Service Port

        /// <summary>
        /// Returns Service Port from config file
        /// </summary>
        private static int GetServicePort()
        {
            // Used when no baseAddress line is found in the config file.
            int servicePort = 8732;
            // The config file is expected beside this assembly; it is opened before the try, so a
            // missing file throws straight to the caller.
            StreamReader configFile = new StreamReader(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + AppSettingsManager.ServiceFileName + ".config");

            try
            {
                string configLine;
                while ((configLine = configFile.ReadLine()) != null)
                {
                    if (configLine.Contains("<add baseAddress="))
                    {
                        servicePort = Int32.Parse(configLine.Substring(configLine.LastIndexOf(':') + 1, configLine.IndexOf('/', configLine.IndexOf('/') + 2) - configLine.LastIndexOf(':') - 1));
                        break;
                    }
                }

                return servicePort;
            }
            finally
            {
                if (configFile != null)
                    configFile.Dispose();
            }
        }
        #endregion Get Service Port

        #region Install Service

        public static void InstallService()
        {
            GetServicePort();

            string serviceName = "WarehouseProPhoneService";
            // Installs and starts only when no service of this name exists, using the executable
            // named by ServiceFileName beside this assembly; when it already exists, nothing
            // happens.
            if (!ServiceInstaller.ServiceIsInstalled(serviceName))
            {
                AppSettingsManager.ServiceName = serviceName;
                ServiceInstaller.InstallAndStart(AppSettingsManager.ServiceName, AppSettingsManager.ServiceName, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + AppSettingsManager.ServiceFileName);
            }
        }

        /// <summary>
        /// Returns if the port is free or has some tcp/ipv4 right now 
        /// </summary>
        /// <param name="port">The port number</param>
        private static bool PortIsFree(int port)
        {
            // A port counts as used if any TCP listener or any active TCP connection has it as its
            // local port; with a listener on 9000, PortIsFree(9000) returns false.
            TcpConnectionInformation[] tcpConnInfoArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
            IPEndPoint[] tcpConnListenerInfoArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();

            if (tcpConnListenerInfoArray.Where(atl => atl.Port == port).Count() > 0 ||
                    tcpConnInfoArray.Where(atc => atc.LocalEndPoint.Port == port).Count() > 0)
            {
                return false; // service port is already used
            }

            return true;
        }

        #endregion Install Service

        #region Start Stop Service Button Click

        /// <summary>
        /// Start the service if it stoped, stop is runing,
        /// resume the service is paused or install service if it isn`t installed
        /// </summary>
        private void StartStopServiceButtonClick(object o)
        {
            // The action follows the polled state, and Paused also calls StartService. Each
            // failure shows a localized message, and the next status poll shows whatever state
            // resulted.
            switch (ServiceStatus)
            {
                case ServiceState.NotFound:
                    try
                    {
                        InstallService();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Localization.MainWindow_msgFailToInstallService_Text, Localization.App_msgError_Text);
                    }
                    break;
                case ServiceState.Stopped:
                    try
                    {
                        ServiceInstaller.StartService(AppSettingsManager.ServiceName);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Localization.MainWindow_msgFailToStartService_Text, Localization.App_msgError_Text);
                    }
                    break;
                case ServiceState.Running:
                    try
                    {
                        ServiceInstaller.StopService(AppSettingsManager.ServiceName);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Localization.MainWindow_msgFailToStopService_Text, Localization.App_msgError_Text);
                    }
                    break;
                case ServiceState.Paused:
                    try
                    {
                        ServiceInstaller.StartService(AppSettingsManager.ServiceName);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Localization.MainWindow_msgFailToResumeService_Text, Localization.App_msgError_Text);
                    }
                    break;
            }
        }

        #endregion Start Stop Service Button Click

        #region GetTemporaryServicePassword
        public static string GetTemporaryServicePassword()
        {
            string r;

            UnicodeEncoding encoding = new UnicodeEncoding();
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            // The local clock to the hour, so the result stays the same for a whole hour and
            // changes when the hour turns.
            r = DateTime.Now.ToString("dd.MM.yyyy HH");

            // UnicodeEncoding hashes the UTF-16 bytes of the string, so the result depends on that
            // encoding and on the exact format above.
            byte[] hash = md5.ComputeHash(encoding.GetBytes(r));
            r = String.Empty;
            for (int i = 0; i < 16; i++)
            {
                // Two lowercase hex digits per byte, which gives 32 characters for the 16-byte MD5
                // hash.
                r += string.Format("{0:x02}", hash[i]);
            }

            // Only the digits are kept, and at most the first 8 of them: hex beginning
            // a1b2c3d4e5f60718 gives 1234560718 and then 12345607. A hash with fewer digits gives
            // a shorter result.
            r = Regex.Replace(r, @"[^\d]", "");
            if (r.Length > 8)
            {
                r = r.Substring(0, 8);
            }

            return r;
        }
        #endregion GetTemporaryServicePassword
        
        #endregion Actions From Service Installer

        #region Delete Item
        private void DeleteItem(object o)
        {
            // Only a Device parameter is acted on; anything else, including null, is ignored.
            if (o != null && o is Device)
            {
                string pass = PromptDialog.Prompt(Localization.MainWindow_prmptHashPassword_Text
                                                , Localization.MainWindow_prmptHashPassword_Title);
                // The expected value is recomputed at the moment of comparison, so an answer from
                // the previous hour no longer matches; a null answer matches neither branch and
                // shows nothing.
                if (GetTemporaryServicePassword() == pass)
                {
                    Device device = o as Device;
                    // List.Remove deletes the first entry equal to the device.
                    AllowedDevices.Remove(device);
                    // A new list, so that the bound device list is told of the change.
                    AllowedDevices = new List<Device>(AllowedDevices);
                    // Keeps the serialized settings in step with the list shown on screen.
                    currentSettings.AllowedDevices = AllowedDevices;

                    XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                    MemoryStream stream = new MemoryStream();
                    TextWriter writer = null;
                    try
                    {
                        // Serializes to memory, rewinds so the reader starts at the beginning,
                        // encrypts the text and overwrites the file; that write fires the watcher,
                        // which reloads the settings.
                        serializer.Serialize(stream, currentSettings);
                        stream.Position = 0;
                        writer = new StreamWriter(settingsFilePath, false);
                        writer.Write(Crypto.AesEncryptor(new StreamReader(stream).ReadToEnd()));
                    }
                    catch (Exception ex)
                    {
                        // A failed save only shows the error; the device stays removed from the
                        // in-memory list.
                        MessageBox.Show(ex.Message, Localization.App_msgError_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    finally
                    {
                        if (writer != null) writer.Dispose();
                        if (stream != null) stream.Dispose();
                    }
                }
                else if (pass != null)
                {
                    MessageBox.Show(Localization.MainWindow_msgInvalidHashPassword, Localization.App_ProductName);
                }
            }
        }

        #endregion Delete Item

        #region Menu Item Exit Click (Show Configuration)

        /// <summary>
        /// Shuts the application down.
        /// </summary>
        private static void MenuItemExitClick(object o)
        {
            // Ends the whole WPF application.
            System.Windows.Application.Current.Shutdown();
        }

        #endregion Menu Item Exit Click (Show Configuration)

        #region NotifyPropertyChanged

        /// <summary>
        /// Raise property changed event for a UI control.
        /// </summary>
        /// <param name="propertyName">UI property name.</param>
        public void RaisePropertyChanged(string propertyName)
        {
            // Public wrapper that lets code outside this class raise change notifications through
            // the base class's NotifyPropertyChanged.
            NotifyPropertyChanged(propertyName);
        }

        #endregion NotifyPropertyChanged

        #endregion Public Methods
    }
}
