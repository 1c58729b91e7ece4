/*
 * Code-behind for a user control that shows summary test results in a data grid and filters them
 * on demand. The filter handler reads the search text, the chosen column and the chosen operator,
 * then builds a fresh ListCollectionView over the view model's SummaryTestResults and assigns it
 * as the grid's ItemsSource. Pressing Enter in the filter box runs the same handler. Selection
 * changes are pushed into the view model, and a double click runs its open command. An injected
 * settings service decides whether length values are compared in feet or as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MoreLinq;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Module.Database.Models;

namespace Twilight.Module.Database.ResultTable
{
    /// <summary>
    /// Interaction logic for ResultTableView.xaml
    /// </summary>
    public partial class ResultTableView : UserControl
    {
        /// <summary>
        /// Settings service supplied through the constructor; only IsLengthFeet is read, and only
        /// by the Length filter.
        /// </summary>
        private readonly IAppSettingService _apppSettings;
        /// <summary>
        /// InitializeComponent must run first, because the handlers below use the XAML-named
        /// controls (txtFilter, comboBoxCol, comboBoxOperator, ResultDataGrid).
        /// </summary>
        public ResultTableView(IAppSettingService appSetting)
        {
            InitializeComponent();
            _apppSettings = appSetting;
        }

        /// <summary>
        /// Applies the filter by replacing the grid's ItemsSource and never touches the view
        /// model's own collection. The Enter-key handler calls it with null sender and args, so the
        /// body must not depend on either.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var searchtxt = txtFilter.Text;

            // The view model is taken from the grid's DataContext. If that is not a
            // ResultTableViewModel, this yields null, the first member access throws, and the
            // empty catch at the end leaves the grid unchanged.
            var dataContext = ResultDataGrid.DataContext as ResultTableViewModel;
            // The operator is matched by its displayed text, so these literals must stay identical
            // to the ComboBoxItem contents in the XAML. "Less(<=)" there is written as "&lt;=".
            var dataOperator = comboBoxOperator.Text;
            // The column is identified by its displayed text and compared with localized resource
            // strings. This keeps matching in any UI language only while the XAML items show those
            // same resources.
            var dataCom = comboBoxCol.Text;
            // Starts empty because the numeric branches grow it with Append. If the column matches
            // no branch, ItemsSource is never reassigned and the grid keeps its previous rows.
            IEnumerable<SummaryTestResult> filteredList = new List<SummaryTestResult>();
            try
            {
                // Empty search text restores every row. The ObservableCollection constructor
                // copies the source items into a new collection that the new view wraps.
                if (searchtxt == "")
                {
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(dataContext.SummaryTestResults));
                    return;
                }
                if (dataCom == Twilight.Infrastructure.Globalization.Resources.Label)
                {
                    // Case-insensitive substring match: both sides are lowercased, so "abc"
                    // matches a label "xABCy". A row whose Label is null throws, and the catch
                    // leaves the grid as it was.
                    filteredList = dataContext.SummaryTestResults.Where(s => s.Label.ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }
                else if (dataCom == Twilight.Infrastructure.Globalization.Resources.Profile)
                {
                    // Same lowercase substring match as Label, applied to Profile.
                    filteredList = dataContext.SummaryTestResults.Where(s => s.Profile.ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }
                else if (dataCom == Twilight.Infrastructure.Globalization.Resources.Project)
                {
                    // Same lowercase substring match, applied to Project.
                    filteredList = dataContext.SummaryTestResults.Where(s => s.Project.ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }
                else if (dataCom == Twilight.Infrastructure.Globalization.Resources.Operator)
                {
                    // Same lowercase substring match, applied to Operator.
                    filteredList = dataContext.SummaryTestResults.Where(s => s.Operator.ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }
                else if (dataCom == Twilight.Infrastructure.Globalization.Resources.Limit)
                {
                    // Same lowercase substring match, applied to the Limit text.
                    filteredList = dataContext.SummaryTestResults.Where(s => s.Limit.ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }
                else if (dataCom == Twilight.Infrastructure.Globalization.Resources.Result)
                {

                    // Plain "pass" is a substring of "marginalpass", so it also matches names
                    // containing it. A leading star narrows the search to "marginalpass". The
                    // English form is compared after lowercasing ("*PASS" qualifies), but the
                    // localized form is compared exactly as typed.
                    if (searchtxt.ToLower() == "*pass" || searchtxt == "*" + Twilight.Infrastructure.Globalization.Resources.Pass)
                    {
                        searchtxt = "marginalpass";
                    }

                    // Checked after the pass rewrite. A text already turned into "marginalpass"
                    // cannot equal "*fail", so the two rewrites never both apply.
                    if (searchtxt.ToLower() == "*fail" || searchtxt == "*" + Twilight.Infrastructure.Globalization.Resources.Fail)
                    {
                        searchtxt = "marginalfail";
                    }

                    // Matches against the lowercased name of the ResultType value, so the search
                    // text must use the enum's spelling, not any localized label.
                    filteredList =
                     dataContext.SummaryTestResults.Where(s => s.ResultType.ToString().ToLower().Contains(searchtxt.ToLower()));
                    ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                }

                else if (double.TryParse(searchtxt, out var dataSearch))
                {
                    // Reached only when the column is none of the text columns and the search text
                    // parses as a double. The numeric columns below are separate if blocks with
                    // distinct resource names, so only the matching block reassigns ItemsSource.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.Length)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // The feet setting is read per row, so every row of one run uses the
                            // same unit as long as the setting does not change mid-loop.
                            if (_apppSettings.IsLengthFeet)
                            {
                                // Equal compares formatted text, not numbers: the length converted
                                // to feet is formatted to one decimal and compared with the raw
                                // search text. A value of 12.34 formats as "12.3", which matches
                                // "12.3" but not "12.30" or "12.34". Formatting uses the current
                                // culture, as does the parse.
                                if (sys.Length != null && dataOperator == "Equal(=)" && string.Format("{0:0.0}", sys.Length * GlobalConstants.M2FT_CONSTANT) == searchtxt)
                                {
                                    // Append returns a new sequence rather than changing the old
                                    // one, so the result must be reassigned. The chained sequence
                                    // is enumerated once, when the ObservableCollection is built.
                                    filteredList = filteredList.Append(sys);
                                }
                                else if (sys.Length != null && dataOperator == "Greater(>=)" && sys.Length * GlobalConstants.M2FT_CONSTANT >= Convert.ToDouble(searchtxt))
                                {
                                    // Greater and Less compare numerically against the
                                    // feet-converted value, with both ends included.
                                    filteredList = filteredList.Append(sys);
                                }
                                else if (sys.Length != null && dataOperator == "Less(<=)" && sys.Length * GlobalConstants.M2FT_CONSTANT <= Convert.ToDouble(searchtxt))
                                {
                                    filteredList = filteredList.Append(sys);
                                }
                            }
                            else
                            {
                                // Without the feet setting, the stored length is used unconverted.
                                // Equal still matches on the one-decimal text, so 5.0 matches
                                // "5.0" but not "5".
                                if (sys.Length != null && dataOperator == "Equal(=)" && string.Format("{0:0.0}", sys.Length) == searchtxt)
                                {
                                    filteredList = filteredList.Append(sys);
                                }
                                else if (sys.Length != null && dataOperator == "Greater(>=)" && sys.Length >= Convert.ToDouble(searchtxt))
                                {
                                    // Inclusive numeric bound on the unconverted length.
                                    filteredList = filteredList.Append(sys);
                                }
                                else if (sys.Length != null && dataOperator == "Less(<=)" && sys.Length <= Convert.ToDouble(searchtxt))
                                {
                                    filteredList = filteredList.Append(sys);
                                }
                            }
                        }
                        // Assigned after the loop, so the grid sees only the complete filtered
                        // set. If no row qualifies, it becomes empty.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }

                    // The RL column filters on WorstMargin1. This and the following margin blocks
                    // all follow the same pattern.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.RL)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Margin values are strings whose first space-separated token is the
                            // number, so "3.5 units" compares as 3.5. Unlike Length, Equal here
                            // uses exact double equality, so "3.50" and "3.5" both match. A token
                            // that is not numeric throws FormatException, which ends the filter
                            // with the grid unchanged.
                            if (sys.WorstMargin1 != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMargin1.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin1 != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMargin1.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                // Inclusive lower bound: a margin of exactly the search value is
                                // kept.
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin1 != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMargin1.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                // Inclusive upper bound. Rows with a null margin are skipped by
                                // all three operators.
                                filteredList = filteredList.Append(sys);
                            }
                        }
                        // Replaces the grid contents with the rows collected for this column.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }
                    // The NEXT column filters on WorstMargin2, parsed by its leading token like
                    // the block above.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.NEXT)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Exact numeric equality on the parsed leading token of WorstMargin2.
                            if (sys.WorstMargin2 != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMargin2.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin2 != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMargin2.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin2 != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMargin2.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                        }
                        // Assigned once, after the loop over all rows has finished.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }

                    // The IL column filters on WorstMargin3, parsed by its leading token in the
                    // same way.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.IL)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Exact numeric equality on the parsed leading token of WorstMargin3.
                            if (sys.WorstMargin3 != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMargin3.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin3 != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMargin3.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMargin3 != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMargin3.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                        }
                        // Assigned once, after every row has been tested.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }

                    // The Delay column filters on WorstMarginDelay, parsed by its leading token in
                    // the same way.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.Delay)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Exact numeric equality on the parsed leading token of
                            // WorstMarginDelay.
                            if (sys.WorstMarginDelay != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMarginDelay.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginDelay != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMarginDelay.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginDelay != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMarginDelay.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                        }
                        // Assigned once, after every row has been tested.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }

                    // The DelaySkew column filters on WorstMarginDelaySkew, parsed by its leading
                    // token in the same way.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.DelaySkew)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Exact numeric equality on the parsed leading token of
                            // WorstMarginDelaySkew.
                            if (sys.WorstMarginDelaySkew != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMarginDelaySkew.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginDelaySkew != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMarginDelaySkew.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginDelaySkew != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMarginDelaySkew.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                        }
                        // Assigned once, after every row has been tested.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }

                    // The DCResistance column filters on WorstMarginResistance, parsed by its
                    // leading token in the same way.
                    if (dataCom == Twilight.Infrastructure.Globalization.Resources.DCResistance)
                    {
                        foreach (var sys in dataContext.SummaryTestResults)
                        {
                            // Exact numeric equality on the parsed leading token of
                            // WorstMarginResistance.
                            if (sys.WorstMarginResistance != null && dataOperator == "Equal(=)" && Convert.ToDouble(sys.WorstMarginResistance.Split(' ')[0]) == Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginResistance != null && dataOperator == "Greater(>=)" && Convert.ToDouble(sys.WorstMarginResistance.Split(' ')[0]) >= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                            else if (sys.WorstMarginResistance != null && dataOperator == "Less(<=)" && Convert.ToDouble(sys.WorstMarginResistance.Split(' ')[0]) <= Convert.ToDouble(searchtxt))
                            {
                                filteredList = filteredList.Append(sys);
                            }
                        }

                        // Assigned once, after every row has been tested.
                        ResultDataGrid.ItemsSource =
                             new ListCollectionView(new System.Collections.ObjectModel.ObservableCollection<SummaryTestResult>(filteredList));
                    }


                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Enter in the filter box runs the same filter as the button. The key event is not marked
        /// handled, so other handlers still see it.
        /// </summary>
        private void TxtFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Null arguments are passed because the filter handler reads only the controls,
                // never its sender or event args.
                Button_Click(null, null);
            }
        }

        /// <summary>
        /// Copies the grid's current selection into a new list on each change, so the view model
        /// always holds a snapshot of the selected rows rather than a live reference.
        /// </summary>
        private void ResultDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ResultTableViewModel).SelectedSummaryTestResults = ResultDataGrid.SelectedItems.Cast<SummaryTestResult>().ToList();
        }

        /// <summary>
        /// A double click on a row opens that result in its viewer.
        /// </summary>
        private void ResultDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ResultTableViewModel).OpenResultCommand.Execute();
        }
    }
}
