/*
 * View model for the first wizard page, which shows the license agreement. The wizard's Next
 * button stays disabled until IsAgreementAccepted turns true; the setter raises
 * CanMoveToNextPageChanged so the wizard window can re-query the button. The page also offers a
 * print command that sends the agreement text to a printer chosen in a print dialog. Its next
 * page, the action choice page, is created once and reused.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls;
using Telbebex.WarehouseProPhone.WPF.App.Resources;


namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels
{
    /// <summary>
    /// Interaction logic for LicenseAgreementUC.xaml
    /// </summary>
    public class LicenseAgreementUCViewModel : BaseViewModel, IWizardUserControlViewModel
    {
        #region Fields
        /// <summary>
        /// Created on the first NextPage read and reused, so going back and then forward again
        /// returns to the same choice page with its earlier selection.
        /// </summary>
        private IWizardUserControlViewModel nextPage;

        private UserControl currentView;

        /// <summary>
        /// Starts false, so Next is disabled until the user accepts the agreement.
        /// </summary>
        private Boolean isAgreementAccepted;

        private ICommand btnPrintCommand;
        #endregion

        #region Events
        public event EventHandler CanMoveToNextPageChanged;
        #endregion


        #region Properties
        public ICommand BtnPrintCommand
        {
            get { return btnPrintCommand; }
        }
        #endregion

        #region IWizardUserControlViewModel Members
        public String HeaderText
        {
            get { return Localization.LicenseAgreementUC_lblHeader_Text; }
        }

        public String HeaderSublineText
        {
            get { return Localization.LicenseAgreementUC_lblHeaderSubline_Text; }
        }

        public UserControl CurrentView
        {
            get
            {
                if (currentView == null)
                {
                    currentView = new LicenseAgreementUC() { DataContext = this };
                }
                return currentView;
            }
        }

        public IWizardUserControlViewModel NextPage
        {
            get
            {
                if (nextPage == null)
                {
                    nextPage = new LicenseActionChooseUCViewModel();
                }
                return nextPage;
            }
        }
        #endregion

        #region Public Methods
        public Boolean IsAgreementAccepted
        {
            get { return isAgreementAccepted; }
            set
            {
                if (value != isAgreementAccepted)
                {
                    isAgreementAccepted = value;
                    // The property change updates the bound view; the event below is what makes
                    // the wizard re-evaluate its Next button.
                    NotifyPropertyChanged("IsAgreementAccepted");
                    if (CanMoveToNextPageChanged != null)
                    {
                        // Raised with null sender and arguments; the window's handler ignores both
                        // and only calls RaiseCanExecuteChanged, which re-reads CanMoveToNextPage.
                        CanMoveToNextPageChanged(null, null);
                    }
                }
            }
        }

        public Boolean CanMoveToNextPage
        {
            // Tied directly to acceptance: unchecking the agreement disables Next again through
            // the same event.
            get { return IsAgreementAccepted; }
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

        public Boolean MoveToNextPageValidate()
        {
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
        #endregion

        #region Event Handlers
        public LicenseAgreementUCViewModel()
        {
            // The command is created in the constructor, so BtnPrintCommand is never null once the
            // view binds to it.
            btnPrintCommand = new DelegateCommand(BtnPrintClick);
        }

        private void BtnPrintClick(Object o)
        {
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();

            // ShowDialog returns a nullable bool; only an explicit true, meaning the user
            // confirmed the dialog, leads to printing.
            if (printDialog.ShowDialog() == true)
            {
                // A fresh FlowDocument holding the localized agreement text as one paragraph is
                // built for each print.
                FlowDocument document = new FlowDocument(new Paragraph(new Run(Localization.LicenseAgreementUC_lblLicenseAgreement_Text)));
                document.PagePadding = new System.Windows.Thickness(100);

                // FlowDocument supplies its paginator only through the IDocumentPaginatorSource
                // interface, hence the cast. The second argument is the job description shown in
                // the print queue.
                printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, "License Agreement");
            }
        }
        #endregion
    }
}
