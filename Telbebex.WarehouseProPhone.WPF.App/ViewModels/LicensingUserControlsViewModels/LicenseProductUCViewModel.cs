/*
 * View model for the wizard page where the product is licensed. When the view loads, WindowLoaded
 * asks Licensing for a status and registration string, reorders that string, passes it to
 * Licensing.GenTN and splits the result into five five-character serial number fields. The five
 * license number fields start empty and are exposed as properties for the view. If any step of the
 * load fails, the user sees an error and the application shuts down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls;
using Telbebex.WarehouseProPhone.WPF.App.Views;
using Telbebex.WarehouseProPhone.WPF.App.Resources;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels
{
    /// <summary>
    /// Interaction logic for LicenseProductUC.xaml
    /// </summary>
    public partial class LicenseProductUCViewModel : BaseViewModel, IWizardUserControlViewModel
    {    
        #region Fields
        /// <summary>
        /// Created lazily by CurrentView and kept for the lifetime of this view model.
        /// </summary>
        private UserControl currentView;

        /// <summary>
        /// Each setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        private Boolean isLoading;

        /// <summary>
        /// Each part receives one consecutive five-character slice of the GenTN result in
        /// WindowLoaded.
        /// </summary>
        private String serialNumber1;
        private String serialNumber2;
        private String serialNumber3;
        private String serialNumber4;
        private String serialNumber5;

        /// <summary>
        /// Set to empty strings in the constructor rather than left null, so the bound fields start
        /// out as empty text.
        /// </summary>
        private String licenseNumber1;
        private String licenseNumber2;
        private String licenseNumber3;
        private String licenseNumber4;
        private String licenseNumber5;

        private IWizardUserControlViewModel licenseDeleteUCViewModel;
        private IWizardUserControlViewModel licenseSuccessfulUCViewModel;

        /// <summary>
        /// Created in the constructor with WindowLoaded as its action.
        /// </summary>
        private ICommand windowLoadedCommand;
        #endregion

        #region Events
        public event EventHandler CanMoveToNextPageChanged;
        #endregion

        #region Properties
        public Boolean IsLoading
        {
            get { return isLoading; }
            set 
            {
                if (value != isLoading)
                {
                    isLoading = value;

                    NotifyPropertyChanged("IsLoading");
                }
            }
        }

        public ICommand WindowLoadedCommand
        {
            get { return windowLoadedCommand; }
        }
        #endregion

        #region IWizardUserControlViewModel Members
        public String HeaderText
        {
            get { return Localization.LicenseProductUC_lblHeader_Text; }
        }

        public String HeaderSublineText
        {
            get { return Localization.LicenseProductUC_lblHeaderSubline_Text; }
        }

        public UserControl CurrentView
        {
            get
            {
                if (currentView == null)
                {
                    // DataContext is set to this instance so the serial and license fields bind to
                    // these properties.
                    currentView = new LicenseProductUC() { DataContext = this };
                }
                return currentView;
            }
        }

        public IWizardUserControlViewModel NextPage
        {
            get
            {
                return null;
            }
        }

        public bool CanMoveToNextPage
        {
            get { return true; }
        }

        public bool CanMoveToPreviousPage
        {
            get { return true; }
        }

        public bool CanCancelWizard
        {
            get { return true; }
        }

        public bool IsLastPage
        {
            get { return false; }
        }
        #endregion

        #region Public Methods
        public String SerialNumber1
        {
            get { return serialNumber1; }
            set
            {
                // Like every setter here, the equality check suppresses PropertyChanged when the
                // same value is assigned again.
                if (value != serialNumber1)
                {
                    serialNumber1 = value;
                    NotifyPropertyChanged("SerialNumber1");
                }
            }
        }

        public String SerialNumber2
        {
            get { return serialNumber2; }
            set
            {
                if (value != serialNumber2)
                {
                    serialNumber2 = value;
                    NotifyPropertyChanged("SerialNumber2");
                }
            }
        }

        public String SerialNumber3
        {
            get { return serialNumber3; }
            set
            {
                if (value != serialNumber3)
                {
                    serialNumber3 = value;
                    NotifyPropertyChanged("SerialNumber3");
                }
            }
        }

        public String SerialNumber4
        {
            get { return serialNumber4; }
            set
            {
                if (value != serialNumber4)
                {
                    serialNumber4 = value;
                    NotifyPropertyChanged("SerialNumber4");
                }
            }
        }

        public String SerialNumber5
        {
            get { return serialNumber5; }
            set
            {
                if (value != serialNumber5)
                {
                    serialNumber5 = value;
                    NotifyPropertyChanged("SerialNumber5");
                }
            }
        }

        public String LicenseNumber1
        {
            get { return licenseNumber1; }
            set
            {
                if (value != licenseNumber1)
                {
                    licenseNumber1 = value;
                    NotifyPropertyChanged("LicenseNumber1");
                }
            }
        }

        public String LicenseNumber2
        {
            get { return licenseNumber2; }
            set
            {
                if (value != licenseNumber2)
                {
                    licenseNumber2 = value;
                    NotifyPropertyChanged("LicenseNumber2");
                }
            }
        }

        public String LicenseNumber3
        {
            get { return licenseNumber3; }
            set
            {
                if (value != licenseNumber3)
                {
                    licenseNumber3 = value;
                    NotifyPropertyChanged("LicenseNumber3");
                }
            }
        }

        public String LicenseNumber4
        {
            get { return licenseNumber4; }
            set
            {
                if (value != licenseNumber4)
                {
                    licenseNumber4 = value;
                    NotifyPropertyChanged("LicenseNumber4");
                }
            }
        }

        public String LicenseNumber5
        {
            get { return licenseNumber5; }
            set
            {
                if (value != licenseNumber5)
                {
                    licenseNumber5 = value;
                    NotifyPropertyChanged("LicenseNumber5");
                }
            }
        }

        public Boolean MoveToPreviousPageValidate()
        {
            return true;
        }

        public Boolean CancelWizardValidate()
        {
            return true;
        }
        #endregion

        #region Private Methods
        #endregion


        #region Event Handlers
        /// <summary>
        /// Runs once per execution of WindowLoadedCommand, and each run overwrites all five serial
        /// number fields.
        /// </summary>
        private void WindowLoaded(Object o)
        {
            String regString = String.Empty;
            Boolean is_birthday = true;

            // The registration string filled in by ref is kept, and is_birthday stays true, only
            // when the status is -2. Any other status clears the string and passes false, so GenTN
            // receives an empty string.
            if (Licensing.GetLicenseStatus(ref regString) != -2)
            {
                regString = String.Empty;
                is_birthday = false;
            }

            try
            {
                if (!String.IsNullOrEmpty(regString))
                {
                    // Rebuilds the string from the characters at positions 3, 5, 1, 2, 4 and 0, in
                    // that order. For example, "ABCDEF" becomes "DFBCEA". Characters after
                    // position 5 are dropped, and a string shorter than six characters throws,
                    // which the catch below handles.
                    regString = regString.Substring(3, 1) + regString[5] +
                        regString.Substring(1, 1) + regString.Substring(2, 1) +
                        regString.Substring(4, 1) + regString.Substring(0, 1);
                }

                // The result needs at least 25 characters: slices 0–4, 5–9, 10–14, 15–19 and 20–24
                // fill the five fields, and anything after position 24 is ignored. A shorter or
                // null result throws into the catch.
                String result = Licensing.GenTN(regString, is_birthday);

                SerialNumber1 = result.Substring(0, 5);
                SerialNumber2 = result.Substring(5, 5);
                SerialNumber3 = result.Substring(10, 5);
                SerialNumber4 = result.Substring(15, 5);
                SerialNumber5 = result.Substring(20, 5);
            }
            catch
            {
                // Any exception from the reorder, GenTN or the slicing ends up here. Fields
                // assigned before the failing slice keep their new values, but the application
                // shuts down anyway.
                MessageBox.Show("Invalid user ID", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                Application.Current.Shutdown();
            }
        }
        #endregion

        public LicenseProductUCViewModel()
        {
            // License fields start empty.
            licenseNumber1 = String.Empty;
            licenseNumber2 = String.Empty;
            licenseNumber3 = String.Empty;
            licenseNumber4 = String.Empty;
            licenseNumber5 = String.Empty;

            windowLoadedCommand = new DelegateCommand(WindowLoaded);
        }
    }
}
