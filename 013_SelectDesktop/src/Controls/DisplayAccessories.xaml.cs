/*
 * Shows an AccessoriesViewModel in two data grids, dgOptional and dgIncluded, and makes each grid
 * lay itself out again whenever a marked column changes width. Columns are marked in XAML with the
 * OptionalWrapColumn or IncludedWrapColumn attached flag. The constructor must run
 * InitializeComponent first, since the columns and their flags only exist after it. It then hooks
 * a width listener onto every marked column. When such a column's ActualWidth changes, its grid's
 * width is pinned one unit below its current width and then set back to automatic after the next
 * layout pass.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SelectBusiness.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class DisplayAccessories : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(AccessoriesViewModel), typeof(DisplayAccessories));

        public AccessoriesViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as AccessoriesViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayAccessories()
        {
            InitializeComponent();

            DataContext = this;

            // DataGridColumn raises no event when ActualWidth changes, so a property descriptor is
            // used to subscribe to value changes on each column separately.
            DependencyPropertyDescriptor dprop1 = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (dprop1 != null)
            {
                foreach (DataGridColumn col in dgOptional.Columns)
                {
                    // Unmarked columns return the attached property's default of false and get no
                    // listener.
                    if (GetOptionalWrapColumn(col))
                        dprop1.AddValueChanged(col, dgOptional_ActualWidthChanged);
                }
            }
            DependencyPropertyDescriptor dprop2 = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (dprop2 != null)
            {
                foreach (DataGridColumn col in dgIncluded.Columns)
                {
                    if (GetIncludedWrapColumn(col))
                        dprop2.AddValueChanged(col, dgIncluded_ActualWidthChanged);
                }
            }
        }

        private void dgOptional_ActualWidthChanged(object sender, EventArgs e)
        {
            // Grids that have no width yet are skipped.
            if (dgOptional.ActualWidth > 0)
            {
                // For example, an ActualWidth of 400 becomes a fixed Width of 399. The change
                // forces a new measure against the new column widths.
                dgOptional.Width = dgOptional.ActualWidth - 1;
                // The handler starts as null so the lambda can refer to itself and unsubscribe
                // after the first LayoutUpdated. This makes it one-shot.
                EventHandler delayedWithCycleFinished = null;

                delayedWithCycleFinished = (c, args) =>
                {
                    // NaN returns Width to automatic sizing once the forced layout has happened.
                    dgOptional.Width = Double.NaN;
                    dgOptional.LayoutUpdated -= delayedWithCycleFinished;
                };

                dgOptional.LayoutUpdated += delayedWithCycleFinished;
            }
        }

        /// <summary>
        /// Does the same as the optional grid's handler, but for dgIncluded.
        /// </summary>
        private void dgIncluded_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgIncluded.ActualWidth > 0)
            {
                dgIncluded.Width = dgIncluded.ActualWidth - 1;
                EventHandler delayedWithCycleFinished = null;

                delayedWithCycleFinished = (c, args) =>
                {
                    dgIncluded.Width = Double.NaN;
                    dgIncluded.LayoutUpdated -= delayedWithCycleFinished;
                };

                dgIncluded.LayoutUpdated += delayedWithCycleFinished;
            }
        }

        #region Attached Properties
        /// <summary>
        /// Bool flags set on DataGridColumn elements in XAML. They default to false, so only
        /// columns that set them to true are watched.
        /// </summary>
        static readonly DependencyProperty OptionalWrapColumnProperty =
            DependencyProperty.RegisterAttached("OptionalWrapColumn", typeof(bool), typeof(DisplayAccessories));

        public static void SetOptionalWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(OptionalWrapColumnProperty, value);
        }

        public static bool GetOptionalWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(OptionalWrapColumnProperty);
        }

        static readonly DependencyProperty IncludedWrapColumnProperty = DependencyProperty.RegisterAttached(
            "IncludedWrapColumn", typeof(bool), typeof(DisplayAccessories));

        public static void SetIncludedWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(IncludedWrapColumnProperty, value);
        }

        public static bool GetIncludedWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(IncludedWrapColumnProperty);
        }
        #endregion
    }
}
