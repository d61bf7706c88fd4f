/*
 * View model for the licensing wizard window. It holds the current page's view model, a list of
 * pages left behind that serves as the back stack, and the Back, Next and Cancel commands bound to
 * the window's buttons. Next validates the current page, pushes it and moves to its NextPage; Back
 * validates and pops the last pushed page. When the current page changes, the window's
 * subscription to CanMoveToNextPageChanged moves with it, so only the visible page can refresh the
 * Next button. Cancel either closes the hosting window or shuts down the application, depending on
 * the constructor flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.ViewModels.LicensingUserControlsViewModels;
using Telbebex.WarehouseProPhone.WPF.App.Views.LicensingUserControls;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.Views;



namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels
{
    /// <summary>
    /// Licensing wizard window view model.
    /// </summary>
    public class LicensingWindowViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Stays null until the first read of CurrentViewModel, which creates the agreement page as
        /// the starting page.
        /// </summary>
        private IWizardUserControlViewModel currentViewModel;

        private ICommand btnBackCommand;
        private ICommand btnNextCommand;
        private ICommand btnCancelCommand;

        /// <summary>
        /// Pages are appended on Next and removed from the end on Back. Back is enabled only while
        /// this list is non-empty.
        /// </summary>
        private List<IWizardUserControlViewModel> backStack;

        /// <summary>
        /// When true, Cancel shuts down the whole application instead of closing only the wizard
        /// window.
        /// </summary>
        private Boolean closeProgramIfCancel;

        private Localization localization;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the localization dictionary.
        /// </summary>
        /// <value>
        /// The localization.
        /// </value>
        public Localization Localization
        {
            get
            {
                if (localization == null)
                {
                    // Created on first use and reused, for example by BtnNextText.
                    localization = new Localization();
                }
                return localization;
            }
        }

        /// <summary>
        /// Gets or sets the current child view model.
        /// </summary>
        public IWizardUserControlViewModel CurrentViewModel
        {
            get
            {
                if (currentViewModel == null)
                {
                    currentViewModel = new LicenseAgreementUCViewModel();
                    // The first page is subscribed here because it is created without going
                    // through the setter.
                    currentViewModel.CanMoveToNextPageChanged += CanMoveToNextPageChanged;
                }
                return currentViewModel;
            }
            set
            {
                if (currentViewModel != value)
                {
                    // The old page is unsubscribed before switching; otherwise pages that have
                    // been left would keep refreshing the Next button.
                    currentViewModel.CanMoveToNextPageChanged -= CanMoveToNextPageChanged;
                    currentViewModel = value;
                    currentViewModel.CanMoveToNextPageChanged += CanMoveToNextPageChanged;

                    ((DelegateCommand)BtnBackCommand).RaiseCanExecuteChanged();

                    NotifyPropertyChanged("CurrentViewModel");
                    // BtnNextText depends on the new page's IsLastPage, so it is announced
                    // together with the page change.
                    NotifyPropertyChanged("BtnNextText");
                }
            }
        }

        public ICommand BtnBackCommand
        {
            get { return btnBackCommand; }
        }

        public ICommand BtnNextCommand
        {
            get { return btnNextCommand; }
        }

        public ICommand BtnCancelCommand
        {
            get { return btnCancelCommand; }
        }

        public String BtnNextText
        {
            get
            {
                // For example, a page whose IsLastPage is true changes the button caption from
                // Next to Finish.
                if (CurrentViewModel.IsLastPage)
                {
                    return Localization.LicensingWindow_btnFinish_Text;
                }
                else
                {
                    return Localization.LicensingWindow_btnNext_Text;
                }
            }
        }
        #endregion


        #region Event Handlers
        private void CanMoveToNextPageChanged(Object sender, EventArgs e)
        {
            ((DelegateCommand)BtnNextCommand).RaiseCanExecuteChanged();
        }
        #endregion


        public LicensingWindowViewModel(Boolean closeProgramIfCancel)
        {
            backStack = new List<IWizardUserControlViewModel>();

            this.closeProgramIfCancel = closeProgramIfCancel;


            // Next pushes the page being left before assigning the new one, so the stack holds the
            // page to return to. Afterwards all three commands re-query CanExecute because the new
            // page may allow different actions. The command is enabled only while the current page
            // reports CanMoveToNextPage.
            btnNextCommand = new DelegateCommand(o => 
                {
                    if (CurrentViewModel.MoveToNextPageValidate())
                    {
                        backStack.Add(currentViewModel);
                        CurrentViewModel = CurrentViewModel.NextPage;

                        ((DelegateCommand)BtnNextCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand)BtnBackCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand)BtnCancelCommand).RaiseCanExecuteChanged();
                    }
                },
                o => { return CurrentViewModel.CanMoveToNextPage; }
           );

            btnBackCommand = new DelegateCommand(o =>
                {
                    if (CurrentViewModel.MoveToPreviousPageValidate())
                    {
                        // Last is read before RemoveAt; reversing these two steps would skip one
                        // page back. Back's CanExecute requires both the page's
                        // CanMoveToPreviousPage and a non-empty stack.
                        CurrentViewModel = backStack.Last();
                        backStack.RemoveAt(backStack.Count - 1);

                        ((DelegateCommand)BtnNextCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand)BtnBackCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand)BtnCancelCommand).RaiseCanExecuteChanged();
                    }
                },
                o => { return CurrentViewModel.CanMoveToPreviousPage ?  backStack.Count > 0 : false; }
            );

            // Cancel runs only if the current page's CancelWizardValidate returns true.
            btnCancelCommand = new DelegateCommand(o =>
                {
                    if (CurrentViewModel.CancelWizardValidate())
                    {
                        if (!closeProgramIfCancel)
                        {
                            // LicensingWindow.AllowClose is set before Close is called. The window
                            // to close is found from the current page's view with
                            // Window.GetWindow.
                            LicensingWindow.AllowClose = true;
                            Window.GetWindow(CurrentViewModel.CurrentView).Close();
                        }
                        else
                        {
                            // Used when the window was opened with closeProgramIfCancel set to
                            // true, so cancelling ends the application.
                            Application.Current.Shutdown();
                        }
                    }
                },
                o => { return CurrentViewModel.CanCancelWizard; }
            );
        }
    }
}
