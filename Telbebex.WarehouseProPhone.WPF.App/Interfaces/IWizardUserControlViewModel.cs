/*
 * Contract for one wizard page: header texts, the view to show, navigation and cancel flags, three
 * bool-returning validation hooks, and an event tied to forward navigation.
 */
namespace Telbebex.WarehouseProPhone.WPF.App.Interfaces
{
    using System;
    using System.Windows.Controls;

    public interface IWizardUserControlViewModel
    {
        event EventHandler CanMoveToNextPageChanged;

        string HeaderText { get; }

        string HeaderSublineText { get; }

        UserControl CurrentView { get; }

        /// <summary>
        /// Typed as this same interface, so pages form a chain, each pointing to the next.
        /// </summary>
        IWizardUserControlViewModel NextPage { get; }

        bool CanMoveToNextPage { get; }

        bool CanMoveToPreviousPage { get; }

        bool CanCancelWizard { get; }

        bool IsLastPage { get; }

        bool MoveToNextPageValidate();

        bool MoveToPreviousPageValidate();

        bool CancelWizardValidate();
    }
}
