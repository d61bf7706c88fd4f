/*
 * Drives the setup wizard: holds the current page view model and a list of earlier pages used as a
 * stack. It exposes Next, Back and Cancel commands whose enabled state asks the current page. Next
 * validates the page, then either pushes the page and shows its NextPage, or, on the last page,
 * sets SetupWindow.AllowClose and closes the window. Back validates and pops the stack, and Cancel
 * validates and closes. The first page is created lazily as an SQLServerSettingsUCViewModel built
 * from the settings passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.WPF.App.Interfaces;
using Telbebex.WarehouseProPhone.WPF.App.Resources;
using Telbebex.WarehouseProPhone.WPF.App.ViewModels.SetupUserControlsViewModels;
using Telbebex.WarehouseProPhone.WPF.App.Views;

namespace Telbebex.WarehouseProPhone.WPF.App.ViewModels
{
	/// <summary>
	/// View model for SetupWindowView window
	/// </summary>
	public class SetupWindowViewModel : BaseViewModel
	{
		#region [Private Members]

		private IWizardUserControlViewModel currentViewModel;
		private ICommand btnBackCommand;
		private ICommand btnNextCommand;
		private ICommand btnCancelCommand;
		/// <summary>
		/// The last element is the page Back returns to.
		/// </summary>
		private readonly List<IWizardUserControlViewModel> backStack = new List<IWizardUserControlViewModel>();
        private Settings currentSettings;
        private Localization localization;

		#endregion [Private Members]

		#region [Localization]

        public Localization Localization
        {
            get
            {
                if (localization == null) { localization = new Localization(); }
                return localization;
            }
        }

		#endregion [Localization]

        #region [Properties]

        /// <summary>
		/// The current user control model in the wizard
		/// </summary>
		public IWizardUserControlViewModel CurrentViewModel
		{
		    get
		    {
		        // The first page is created on first read, and the window subscribes to its
		        // Next-state event.
		        if (currentViewModel == null)
		        {
		            currentViewModel = new SQLServerSettingsUCViewModel(this.currentSettings);
		            currentViewModel.CanMoveToNextPageChanged += CanMoveToNextPageChanged;
		        }
		        return currentViewModel;
		    }
			set
			{
				// Assigning the same page does nothing, so handlers are not doubled.
				if (currentViewModel == value) return;
				// The handler is moved from the old page to the new one, so only the visible page
				// can refresh the Next button. The buttons are asked again for the new page.
				currentViewModel.CanMoveToNextPageChanged -= CanMoveToNextPageChanged;
				currentViewModel = value;
			    currentViewModel.CanMoveToNextPageChanged += CanMoveToNextPageChanged;
				(BtnBackCommand as DelegateCommand).RaiseCanExecuteChanged();
				(BtnNextCommand as DelegateCommand).RaiseCanExecuteChanged();
				(BtnCancelCommand as DelegateCommand).RaiseCanExecuteChanged();
				NotifyPropertyChanged("CurrentViewModel");
            	NotifyPropertyChanged("BtnNextText");
			}
		}

		/// <summary>
		/// Back button command
		/// </summary>
		public ICommand BtnBackCommand
		{
			get
			{
				return btnBackCommand;
			}
		}

		/// <summary>
		/// Next button command
		/// </summary>
		public ICommand BtnNextCommand
		{
			get
			{
				return btnNextCommand;
			}
		}

		public ICommand BtnCancelCommand
		{
			get
			{
				return btnCancelCommand;
			}
		}

		public string BtnNextText
		{
            // Shows Finish on the last page and Next otherwise, and is re-read whenever the page
            // changes.
            get { return CurrentViewModel.IsLastPage ? Localization.SetupWindow_btnFinish_Text : Localization.SetupWindow_btnNext_Text; }
		}

        #endregion [Properties]

        #region [Constructors]

        public SetupWindowViewModel(Settings currentSettings)
		{
            this.currentSettings = currentSettings;

			btnNextCommand = new DelegateCommand(o =>
			{
				if (CurrentViewModel.MoveToNextPageValidate())
				{
					if (!CurrentViewModel.IsLastPage)
					{
						// The getter in the condition has already run, so the field is set when it
						// is pushed.
						backStack.Add(currentViewModel);
						CurrentViewModel = CurrentViewModel.NextPage;
					}
					else
					{
						SetupWindow.AllowClose = true;
						// Closes the window that hosts the page's view.
						System.Windows.Window.GetWindow(CurrentViewModel.CurrentView).Close();
					}
				}
			}, o => CurrentViewModel.CanMoveToNextPage);

			btnBackCommand = new DelegateCommand(o =>
			{
				if (CurrentViewModel.MoveToPreviousPageValidate())
				{
					// The page is switched before the entry is removed. The command is enabled
					// only while the stack is non-empty and the page allows going back.
					CurrentViewModel = backStack.Last();
					// Removing the entry changes the stack size, so Back is asked again whether it
					// is enabled.
					backStack.RemoveAt(backStack.Count - 1);
					(BtnBackCommand as DelegateCommand).RaiseCanExecuteChanged();
				}
			}, o => backStack.Count > 0 && CurrentViewModel.CanMoveToPreviousPage);

			btnCancelCommand = new DelegateCommand(o =>
			{
				if (CurrentViewModel.CancelWizardValidate())
				{
					SetupWindow.AllowClose = true;
					System.Windows.Window.GetWindow(CurrentViewModel.CurrentView).Close();
				}
			}, o => CurrentViewModel.CanCancelWizard);
		}

        #endregion [Constructors]

        #region [Methods]

        /// <summary>
        /// Raised by the current page when its Next state may have changed.
        /// </summary>
        private void CanMoveToNextPageChanged(object sender, EventArgs e)
        {
            (BtnNextCommand as DelegateCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Public so page view models, such as SQLServerSettingsUCViewModel.UpdateLocalization, can
        /// refresh this window's bindings.
        /// </summary>
        public void RaisePropertyChanged(String propertyName)
        {
            NotifyPropertyChanged(propertyName);
        }

        #endregion [Methods]
    }
}
