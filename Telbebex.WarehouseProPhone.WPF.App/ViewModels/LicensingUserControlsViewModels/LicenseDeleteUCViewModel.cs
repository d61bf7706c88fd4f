/*
 * Last page of the licensing wizard, which clears stored licensing data in the registry and shows
 * the code that results. On load it deletes a registry subtree and a value, gets a generated
 * string from Licensing, and splits it into five groups of five characters bound to Code1 to
 * Code5. The copy button puts those groups on the clipboard joined by dashes. The page only moves
 * forward: Back and Cancel are disabled, and Next shuts the whole application down instead of
 * advancing.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.Views;
using Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels
{
	public class LicenseDeleteUCViewModel : BaseViewModel, IWizardUserControlViewModel
    {
		#region [Private Members]

		/// <summary>
		/// Built on first use by CurrentView and reused afterwards.
		/// </summary>
		private UserControl currentView = null;
        private string code1;
        private string code2;
        private string code3;
        private string code4;
        private string code5;

        private ICommand windowLoadedCommand;
        private ICommand btnCopyClickCommand;

		#endregion [Private Members]

		#region [IWizardUserControlViewModel]

        public event EventHandler CanMoveToNextPageChanged;

		public string HeaderText
		{
			get
			{
                return Localization.LicenseDeleteUC_lblHeader_Text;
			}
		}

		public string HeaderSublineText
		{
			get
			{
                return Localization.LicenseDeleteUC_lblHeaderSubline_Text;
			}
		}

		public UserControl CurrentView
		{
			get
			{
				// DataContext is this view model, so the control's bindings reach Code1 to Code5
				// and the two commands.
				if (currentView == null) { currentView = new LicenseDeleteUC { DataContext = this }; }
                return currentView;
			}
		}

        public ICommand WindowLoadedCommand
        {
            get { return windowLoadedCommand; }
        }

        public ICommand BtnCopyClickCommand
        {
            get { return btnCopyClickCommand; }
        }
		/// <summary>
		/// Validates if the wizard can advance to the next step
		/// </summary>
		public bool MoveToNextPageValidate()
		{
		    // The flag is set before Shutdown, the same order SetupWindowViewModel uses with
		    // SetupWindow.AllowClose before Close. Returning false keeps the wizard from acting on
		    // a page that is already shutting down.
		    LicensingWindow.AllowClose = true;
            System.Windows.Application.Current.Shutdown();
			return false;
		}

		/// <summary>
		/// Validates if the wizard can go back to the previous step
		/// </summary>
		public bool MoveToPreviousPageValidate()
		{
			return true;
		}

		/// <summary>
		/// Validates if the wizard can be cancelled
		/// </summary>
		public bool CancelWizardValidate()
		{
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
			get { return true; }
		}

		/// <summary>
		/// Indicates if the back button is enabled
		/// </summary>
		public bool CanMoveToPreviousPage
		{
            get { return false; }
		}

		public bool CanCancelWizard
		{
            get { return false; }
		}

		/// <summary>
		/// Indicates if this is the last page of the wizard
		/// </summary>
		public bool IsLastPage
		{
			get { return true; }
		}

		#endregion [IWizardUserControlViewModel]

		#region [Properties]

		/// <summary>
		/// Each Code setter ignores an equal value and raises the change under a name that must
		/// match the property for the binding to refresh.
		/// </summary>
		public string Code1
		{
            get { return code1; }
		    set
		    {
                if (value == code1) return;
		        code1 = value;
                NotifyPropertyChanged("Code1");
		    }
		}

		public string Code2
		{
            get { return code2; }
		    set
		    {
                if (value == code2) return;
		        code2 = value;
                NotifyPropertyChanged("Code2");
		    }
		}

		public string Code3
		{
            get { return code3; }
		    set
		    {
                if (value == code3) return;
		        code3 = value;
                NotifyPropertyChanged("Code3");
		    }
		}

		public string Code4
		{
            get { return code4; }
		    set
		    {
                if (value == code4) return;
		        code4 = value;
                NotifyPropertyChanged("Code4");
		    }
		}

		public string Code5
		{
            get { return code5; }
		    set
		    {
                if (value == code5) return;
		        code5 = value;
                NotifyPropertyChanged("Code5");
		    }
		}
		#endregion [Properties]

        #region [Constructors]

        public LicenseDeleteUCViewModel()
        {
            // Both commands are created once here and exposed through getter-only properties, so
            // bindings always see the same instances.
            windowLoadedCommand = new DelegateCommand(WindowLoaded);
            btnCopyClickCommand = new DelegateCommand(BtnCopyClick);
        }

        #endregion [Constructors]

        #region [Methods]

        private void WindowLoaded(object o)
        {
            string str = "00000";
            // The registry work and the codes happen only when the status call returns 1 and
            // hkTimer is not running. Otherwise Code1 to Code5 stay null, and Copy puts "----" on
            // the clipboard, because each null joins as empty text.
            if (Licensing.GetLicenseStatus(ref str) == 1 && !Licensing.hkTimer.Enabled)
            {
                // CreateSubKey opens the key or creates it. The path gets the VGUIDS entry as a
                // child name when key "3.07.012" is present, and is the bare name otherwise.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("XSDIP" + (!Licensing.VGUIDS.ContainsKey("3.07.012") ? string.Empty : "\\" + (Licensing.VGUIDS["3.07.012"])));
                // DeleteSubKeyTree throws ArgumentException when "General" is absent, which ends
                // this method before the codes are set.
                registryKey.DeleteSubKeyTree("General");
                // On a 64-bit OS the path goes through Wow6432Node. The same optional VGUIDS
                // suffix is appended as above.
                Microsoft.Win32.RegistryKey subKey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\" + (Environment.Is64BitOperatingSystem ? @"Wow6432Node\" : string.Empty) + @"Telbebex\Warehouse Pro Phone Phone 7 Configuration Application" + (!Licensing.VGUIDS.ContainsKey("3.07.012") ? string.Empty : "\\" + (Licensing.VGUIDS["3.07.012"])));
                // DeleteValue throws ArgumentException if "Meta2Id" does not exist.
                subKey1.DeleteValue("Meta2Id");
                // Reorders characters at positions 3,5,1,2,4,0, so str must hold at least six
                // characters after the status call. For example, "abcdef" becomes "dfbcea".
                str = str.Substring(3, 1) + str.Substring(5, 1) + str.Substring(1, 1) + str.Substring(2, 1) + str.Substring(4, 1) + str.Substring(0, 1);
                string str2 = Licensing.GenTN(str, false);
                Licensing.WriteDefaults(true);
                // str2 must be at least 25 characters long. It is cut into characters 0-4, 5-9,
                // 10-14, 15-19 and 20-24.
                Code1 = str2.Substring(0, 5);
                Code2 = str2.Substring(5, 5);
                Code3 = str2.Substring(10, 5);
                Code4 = str2.Substring(15, 5);
                Code5 = str2.Substring(20, 5);
            }
        }

        private void BtnCopyClick(object o)
        {
            // The groups are joined as "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" in the same order they were
            // cut.
            System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, (Code1 + "-" + Code2 + "-" + Code3 + "-" + Code4 + "-" + Code5));
        }
        #endregion [Methods]
    }
}
