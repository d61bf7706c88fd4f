/*
 * View model for the wizard page where the user chooses between licensing the product and deleting
 * the license. The IsLicensing flag is bound from the view and decides which page NextPage
 * returns. Each possible next page is created once and cached, so switching the choice back and
 * forth keeps what was entered on either page. MoveToNextPageValidate asks for confirmation only
 * on the delete path.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels
{
    /// <summary>
    /// Interaction logic for LicenseActionChooseUC.xaml
    /// </summary>
    public class LicenseActionChooseUCViewModel : BaseViewModel, IWizardUserControlViewModel
    {
        #region Fields
        /// <summary>
        /// Cached next pages, one per choice, each created on the first NextPage read that selects
        /// it and reused after that.
        /// </summary>
        private IWizardUserControlViewModel licenseProductUCViewModel;
        private IWizardUserControlViewModel licenseDeleteUCViewModel;

        /// <summary>
        /// Created lazily by CurrentView and kept, so the wizard shows the same control instance
        /// every time it returns to this page.
        /// </summary>
        private UserControl currentView;

        /// <summary>
        /// Defaults to true, so NextPage leads to the product page unless the user picks the other
        /// option.
        /// </summary>
        private Boolean isLicensing = true;
        #endregion

        #region Events
        /// <summary>
        /// Part of IWizardUserControlViewModel; the wizard window subscribes to it, but Next is
        /// always enabled here.
        /// </summary>
        public event EventHandler CanMoveToNextPageChanged;
        #endregion

        #region IWizardUserControlViewModel Members
        public String HeaderText
        {
            get { return Localization.LicenseActionChooseUC_lblHeader_Text; }
        }

        public String HeaderSublineText
        {
            get { return Localization.LicenseActionChooseUC_lblHeaderSubline_Text; }
        }

        public UserControl CurrentView
        {
            get
            {
                if (currentView == null)
                {
                    // DataContext is set to this instance so the view's bindings, such as
                    // IsLicensing, read and write this view model.
                    currentView = new LicenseActionChooseUC() { DataContext = this };
                }
                return currentView;
            }
        }

        public IWizardUserControlViewModel NextPage
        {
            get
            {
                // The branch is chosen when the wizard reads NextPage after Next is validated, so
                // the value of IsLicensing at that moment decides the route.
                if (IsLicensing)
                {
                    if (licenseProductUCViewModel == null)
                    {
                        licenseProductUCViewModel = new LicenseProductUCViewModel();
                    }
                    return licenseProductUCViewModel;
                }
                else
                {
                    if (licenseDeleteUCViewModel == null)
                    {
                        licenseDeleteUCViewModel = new LicenseDeleteUCViewModel();
                    }
                    return licenseDeleteUCViewModel;
                }
            }
        }
        #endregion

        #region Public Methods
        public Boolean IsLicensing
        {
            get { return isLicensing; }
            set
            {
                if (value != isLicensing)
                {
                    isLicensing = value;
                    // Only IsLicensing is announced; NextPage needs no notice because it is read
                    // only when Next is pressed.
                    NotifyPropertyChanged("IsLicensing");
                }
            }
        }

        public Boolean CanMoveToNextPage
        {
            get { return true; }
        }

        public Boolean CanMoveToPreviousPage
        {
            get { return true; }
        }

        public Boolean CanCancelWizard
        {
            get { return true; }
        }

        public Boolean IsLastPage
        {
            get { return false; }
        }

        public Boolean CanDeleteLicense
        {
            get {
                // True only when GetLicenseStatus returns 1 and Licensing.hkTimer is not enabled;
                // any other status gives false without checking the timer.
                if (Licensing.GetLicenseStatus() == 1)
                {
                    return !Licensing.hkTimer.Enabled;
                }
                return false;
            }
        }
        #endregion


        public Boolean MoveToNextPageValidate()
        {
            if (!IsLicensing)
            {
                // Only the delete path asks for confirmation; answering No returns false, and the
                // wizard window then neither pushes this page onto its back stack nor moves on.
                if (MessageBox.Show(Localization.LicenseActionChooseUC_msgLicenseTransfer, Localization.App_msgWarning_Text, MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        public Boolean MoveToPreviousPageValidate()
        {
            return true;
        }

        public Boolean CancelWizardValidate()
        {
            return true;
        }
    }
}
