/*
 * Setup wizard page that collects SQL Server name, user name, password and database. Each change
 * to server, user or password starts a background query that lists databases on the server and
 * keeps those whose System table holds ProductID 1 and Version 3.07. A counter ensures only the
 * newest lookup publishes its list and clears IsLoading. On Finish the connection string and
 * language are serialised to XML, encrypted and written next to the executable, then the Windows
 * service is installed, or started and reinstalled if starting fails. Language changes go through
 * AppSettingsManager and UpdateLocalization, which refreshes the main window and its first owned
 * window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.Windows.Security;
using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.Views.SetupUserControls;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.SetupUserControlsViewModels
{
	public class SQLServerSettingsUCViewModel : BaseViewModel, IWizardUserControlViewModel
	{
		#region [Private Members]

		private UserControl currentView = null;
		private string userName;
		private string password;
		private string serverName;
		private bool isLoading = false;
		/// <summary>
		/// Replaced as a whole by each lookup rather than changed in place, so the reference check
		/// in its setter raises the change.
		/// </summary>
		private List<string> compatableDatabases;
		private string selectedDataBase;

		/// <summary>
		/// May be null until MoveToNextPageValidate creates a Settings object.
		/// </summary>
		private Settings currentSettings;
		/// <summary>
		/// The settings file sits in the folder of the executing assembly.
		/// </summary>
		private readonly string settingsFilePath =
            System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" +
		    "Telbebex.WarehouseProPhone.Security.dat";
        private Localization localization;
        private EventHandler canMoveToNextPageChanged;
        /// <summary>
        /// Incremented for each lookup on the UI side and read on the background task, so it is
        /// accessed through Interlocked and Volatile.
        /// </summary>
        private int lastLookup;

        #endregion [Private Members]

		#region [Constructors]
        public SQLServerSettingsUCViewModel(Settings currentSettings)
		{
		    this.currentSettings = currentSettings;

            // The fields are read by their keys (SqlConnectionStringBuilder), so a quoted password
            // with '=' or ';' comes back whole.
            if (currentSettings != null && currentSettings.ConnectionString != string.Empty)
            {
                // Each setter here can start a lookup, but one runs only once server, user and
                // password are all non-empty. With all three saved, the first lookup starts at the
                // Password assignment.
                ServerName = currentSettings.SqlServerName;
                UserName = currentSettings.SqlUserName;
                Password = currentSettings.SqlPassword;
                // SelectedDataBase raises CanMoveToNextPageChanged, but SetupWindowViewModel
                // subscribes only after construction, so no handler runs here.
                SelectedDataBase = currentSettings.SelectedSQLDataBase;
            }
		}

		#endregion [Constructors]

		#region [IWizardUserControlViewModel]

		public string HeaderText
		{
			get { return Localization.SQLServerSettingsUC_lblHeader_Text; }
		}

		public string HeaderSublineText
		{
			get { return Localization.SQLServerSettingsUC_lblHeaderSubline_Text; }
		}

		public UserControl CurrentView
		{
			get
			{
				if (currentView == null) { currentView = new SQLServerSettingsUC { DataContext = this }; }
				return currentView;
			}
		}

		
		/// <summary>
		/// Validates if the wizard can advance to the next step
		/// </summary>
        public bool MoveToNextPageValidate()
        {
            // write current data to settings file
            IsLoading = true;

            // SqlConnectionStringBuilder quotes a value with ';' or '=', for example
            // "Data Source=srv;Initial Catalog=db;User ID=u;Password="p;1"".
            string newConnectionString = new SqlConnectionStringBuilder { DataSource = ServerName, InitialCatalog = SelectedDataBase,
                                                         UserID = UserName, Password = Password }.ConnectionString;

            // A first run has no settings, so an empty object is made to compare against and to
            // serialise.
            if (currentSettings == null) { currentSettings = new Settings(); }

            // The file is rewritten only when the connection string or language differs from the
            // saved one. Otherwise the method goes straight to the service step.
            if (currentSettings.ConnectionString != newConnectionString ||
                currentSettings.Language != (Objects.Languages)SelectedLanguageIndex)
            {
                XmlSerializer ser = new XmlSerializer(typeof(Settings));
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = null;

                // The in-memory settings are updated before serialising. If writing the file
                // fails they are put back, so that the next Finish writes it again.
                string savedConnectionString = currentSettings.ConnectionString;
                Objects.Languages savedLanguage = currentSettings.Language;
                currentSettings.ConnectionString = newConnectionString;
                currentSettings.Language = (Objects.Languages)SelectedLanguageIndex;

                try
                {
                    // Serialised into memory, read back as text, encrypted, and written over any
                    // existing file, because append is false.
                    ser.Serialize(stream, currentSettings);
                    stream.Position = 0;
                    var reader = new StreamReader(stream);
                    string text = reader.ReadToEnd();
                    writer = new StreamWriter(settingsFilePath, false);
                    writer.Write(Crypto.AesEncryptor(text));
                }
                catch (Exception ex)
                {
                    // The wizard stays open, so the settings are not taken as saved.
                    currentSettings.ConnectionString = savedConnectionString;
                    currentSettings.Language = savedLanguage;
                    MessageBox.Show(ex.Message, Localization.App_msgError_Text, MessageBoxButton.OK, MessageBoxImage.Error);
                    IsLoading = false;
                    return false;
                }
                finally
                {
                    // Disposing the writer flushes the encrypted text to disk.
                    if (writer != null) writer.Dispose();
                    if (stream != null) stream.Dispose();
                }
            }

            // install windows service
            if (!ServiceInstaller.ServiceIsInstalled(AppSettingsManager.ServiceName))
            {
                try
                {
                    // An install failure only shows a message. The method still returns true
                    // below.
                    MainWindowViewModel.InstallService();
                }
                catch (Exception)
                {
                    MessageBox.Show(Localization.SQLServerSettingsUC_msgFailToInstallService_Text,
                                    Localization.App_msgError_Text, MessageBoxButton.OK);
                }
            }
            else
            {
                // start the service
                try
                {
                    // When the service exists it is started. If that throws, it is uninstalled and
                    // installed again, and a message appears only if that also fails.
                    ServiceInstaller.StartService(AppSettingsManager.ServiceName);
                }
                catch (Exception)
                {
                    // try to reinstall the service to prevent full machine restart
                    try
                    {
                        ServiceInstaller.Uninstall(AppSettingsManager.ServiceName);
                        MainWindowViewModel.InstallService();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Localization.SQLServerSettingsUC_msgErrorStartingService_Text,
                                        Localization.App_msgError_Text, MessageBoxButton.OK);
                    }
                }
            }

            IsLoading = false;

            // Once the file is written, returns true, so the wizard closes whatever happened with
            // the service.
            return true;
        }

		/// <summary>
		/// Validates if the wizard can go back to the previous step
		/// </summary>
        public bool MoveToPreviousPageValidate()
        {
            // Going back discards any language chosen on this page and restores the saved one, or
            // English when there are no settings.
            AppSettingsManager.SelectedLanguage = (currentSettings == null ? Objects.Languages.English : currentSettings.Language);
            // Makes the culture and the bound texts match the restored language.
            UpdateLocalization();
            return true;
        }

		/// <summary>
		/// Validates if the wizard can be cancelled
		/// </summary>
        public bool CancelWizardValidate()
        {
            // Cancel restores the language exactly as Back does.
            AppSettingsManager.SelectedLanguage = (currentSettings == null ? Objects.Languages.English : currentSettings.Language);
            UpdateLocalization();
            return true;
        }


		/// <summary>
		/// The next user control to be inserted in the wizard window
		/// </summary>
		public IWizardUserControlViewModel NextPage
		{
			get
			{
				// The current page is the last one (no more pages to advance to)
				return null;
			}
		}

		/// <summary>
		/// Indicates if the next button is enabled
		/// </summary>
		public bool CanMoveToNextPage
		{
            get
            {
                // Next is enabled only when all four fields are non-empty. A password of "" counts
                // as missing.
                if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password) &&
                    !string.IsNullOrEmpty(SelectedDataBase) && !string.IsNullOrEmpty(ServerName))
                { return true; }
                else { return false; }
            }
		}

		/// <summary>
		/// Indicates if the back button is enabled
		/// </summary>
		public bool CanMoveToPreviousPage
		{
			get { return true; }
		}

		public bool CanCancelWizard
		{
			// Cancel is offered only when saved settings exist and the service is already
			// installed.
			get { return currentSettings != null && ServiceInstaller.ServiceIsInstalled(AppSettingsManager.ServiceName); }
		}

		/// <summary>
		/// Indicates if this is the last page of the wizard
		/// </summary>
		public bool IsLastPage
		{
			get { return true; }
		}

		#endregion [IWizardUserControlViewModel]

        /// <summary>
        /// Handlers are kept in a field so the SelectedDataBase setter can raise the event
        /// directly, with null sender and args.
        /// </summary>
        public event EventHandler CanMoveToNextPageChanged
        {
            add
            {
                this.canMoveToNextPageChanged = (EventHandler)Delegate.Combine(this.canMoveToNextPageChanged, value);
            }
            remove
            {
                this.canMoveToNextPageChanged = (EventHandler)Delegate.Remove(this.canMoveToNextPageChanged, value);
            }
        }

        #region [Properties]

        public string UserName
        {
            get { return userName; }
            set
            {
                // User name, password and server setters share one pattern: skip an equal value,
                // notify, then start a lookup.
                if (value == userName) return;
                userName = value;
                NotifyPropertyChanged("UserName");
                // Every credential change starts a new database lookup. Only the latest lookup
                // publishes CompatableDatabases and clears IsLoading.
                TryGettingDataBaseNames();
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (value == password) return;
                password = value;
                NotifyPropertyChanged("Password");
                TryGettingDataBaseNames();
            }
        }

        public string ServerName
        {
            get { return serverName; }
            set
            {
                if (value == serverName) return;
                serverName = value;
                NotifyPropertyChanged("ServerName");
                TryGettingDataBaseNames();
            }
        }

        /// <summary>
        /// Set true when a lookup or save starts. Cleared by the newest lookup or at the end of a
        /// save.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                if (value == isLoading) return;
                isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public Localization Localization
        {
            get
            {
                if (localization == null) { localization = new Localization(); }
                return localization;
            }
        }

	    /// <summary>
        /// Gets or sets Selected Language
        /// </summary>
        public int SelectedLanguageIndex
        {
            // The index is the integer value of the Languages enum, so the view's list order must
            // follow that enum.
            get { return (int)AppSettingsManager.SelectedLanguage; }
	        set
	        {
                if (value == (int)AppSettingsManager.SelectedLanguage) return;
                AppSettingsManager.SelectedLanguage = (Languages)value;
                this.UpdateLocalization();
	        }
        }

        public List<string> CompatableDatabases
        {
            get { return compatableDatabases; }
            set
            {
                // Reference comparison: a new list with the same names still counts as a change.
                if (value == compatableDatabases) return;
                compatableDatabases = value;
                NotifyPropertyChanged("CompatableDatabases");
            }
        }

        public string SelectedDataBase
        {
            get { return selectedDataBase; }
            set
            {
                if (value == selectedDataBase) return;
                selectedDataBase = value;
                NotifyPropertyChanged("SelectedDataBase");
                // Lets the wizard window re-query whether Next is enabled.
                if (this.canMoveToNextPageChanged != null) canMoveToNextPageChanged(null, null);
            }
        }

	    #endregion [Properties]

        #region [Methods]

        private void UpdateLocalization()
        {
            // The resource culture and both thread cultures are set before any change notice, so
            // refreshed bindings read the new language. The casts expect the main window's
            // DataContext to be a MainWindowViewModel and its first owned window's DataContext to
            // be a SetupWindowViewModel.
            Localization.Culture = AppSettingsManager.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = AppSettingsManager.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = AppSettingsManager.CurrentCulture;

                ((MainWindowViewModel)Application.Current.MainWindow.DataContext).RaisePropertyChanged("Localization");
                ((MainWindowViewModel)Application.Current.MainWindow.DataContext).RaisePropertyChanged("ServiceStatus");
                ((MainWindowViewModel)Application.Current.MainWindow.DataContext).RaisePropertyChanged("StartStopServiceButtonText");

                ((SetupWindowViewModel)Application.Current.MainWindow.OwnedWindows[0].DataContext).RaisePropertyChanged("Localization");
                ((SetupWindowViewModel)Application.Current.MainWindow.OwnedWindows[0].DataContext).RaisePropertyChanged("BtnNextText");

            // Refreshes this page's own headers and localized texts.
            this.NotifyPropertyChanged("HeaderText");
            this.NotifyPropertyChanged("HeaderSublineText");
            this.NotifyPropertyChanged("Localization");
        }

        private void TryGettingDataBaseNames()
        {
            // Does nothing until all three credentials are present, so no lookup uses a
            // half-filled connection.
            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(UserName) ||
                string.IsNullOrEmpty(Password)) return;

            // Connects to master with a 5 second timeout, so a wrong server name fails quickly.
            string connectionString = new SqlConnectionStringBuilder { DataSource = ServerName, InitialCatalog = "master",
                                                         UserID = UserName, Password = Password, ConnectTimeout = 5 }.ConnectionString;

            IsLoading = true;
            // Gives this lookup an id. If two quick edits take ids 1 and 2, lookup 1 finds
            // lastLookup at 2 when it ends and drops its list.
            int lookup = Interlocked.Increment(ref lastLookup);

            // Filled only by this lookup's task and published as a whole when the task ends.
            var compatableDBs = new List<string>();

            Task.Run(() =>
            {
                using (var connection = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand())
                {
                    try
                    {
                        var allDBs = new List<string>();
                        // Lists every database name on the server in alphabetical order.
                        cmd.CommandText = @"SELECT [Name] FROM [master]..[sysdatabases] ORDER BY [Name]";
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        connection.Open();

                        var reader = cmd.ExecuteReader();
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                allDBs.Add(reader["Name"].ToString());
                            }
                        }
                        // The first reader is closed before the command is reused on the same
                        // connection.
                        reader.Close();

                        if (allDBs.Count > 0)
                        {
                            foreach (var dB in allDBs)
                            {
                                // Doubling ']' keeps the name whole inside brackets. For example,
                                // "a]b" becomes "a]]b".
                                string quotedDB = dB.Replace("]", "]]");
                                // The batch returns a row, "Select 1", only when the System table
                                // exists with ProductID and Version columns and holds ProductID
                                // '1' and Version '3.07'. HasRows therefore decides the match.
                                cmd.CommandText = @"IF (EXISTS ( SELECT * FROM [" + quotedDB + @"].INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='System') AND
	                                                                EXISTS ( SELECT * FROM [" + quotedDB + @"].INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='System' AND COLUMN_NAME='ProductID' ) AND
	                                                                EXISTS ( SELECT * FROM [" + quotedDB + @"].INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='System' AND COLUMN_NAME='Version' ) AND
	                                                                EXISTS ( SELECT * FROM [" + quotedDB + @"]..[System] WHERE [ProductID] = '1') AND
	                                                                EXISTS ( SELECT * FROM [" + quotedDB + @"]..[System] WHERE [Version] = '3.07'))
                                                                Select 1";

                                cmd.CommandType = CommandType.Text;
                                cmd.Connection = connection;
                                // An error for one database, for example one that cannot be
                                // opened, is swallowed and that database is left out.
                                try
                                {
                                    reader = cmd.ExecuteReader();
                                    if (reader.HasRows) compatableDBs.Add(dB);
                                    reader.Close();
                                }
                                catch { }
                            }
                        }
                    }
                    catch
                    {
                        // A failure to connect or to list databases shows this message. The list
                        // published afterwards holds whatever was collected before the failure,
                        // often nothing.
                        MessageBox.Show(Localization.SQLServerSettingsUC_msgConnectionFailed_Text,
                                Localization.App_msgError_Text, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }

                    // Runs on the background task and clears IsLoading, including after a
                    // failure, unless a newer lookup has started.
                    if (lookup != Volatile.Read(ref lastLookup)) return;
                    // Published and IsLoading cleared only by the newest lookup.
                    CompatableDatabases = compatableDBs;
                    IsLoading = false;
                }
            });
        }

        #endregion [Methods]
    }
}
