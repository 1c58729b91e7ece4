/*
 * Shows the database's hierarchy as a tree with a single root node, and keeps the test-result list
 * shown for the selected node in step with it through Prism events. Loading a database or
 * importing results rebuilds the tree from the Root-level record, and closing the database clears
 * it. Pasting sends clipboard data through PasteTestResultsEvent on a background task, inserts it
 * under the selected node, refreshes every node from the root and publishes the results again.
 * Dropping summary results onto a node that is not the root attaches them there, saves the node
 * inside a transaction and refreshes the tree.
 */
using GongSolutions.Wpf.DragDrop;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using SQLiteNetExtensions.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Database.Models;
using Unity;

namespace Twilight.Module.Database.ResultTree
{
    /// <summary>
    /// Implements IDropTarget, so the GongSolutions drag-and-drop behaviour calls DragOver while a
    /// drag hovers over the tree and Drop when it is released.
    /// </summary>
    public class ResultTreeViewModel : BindableBase, IDropTarget
    {
        private readonly IEventAggregator _event;
        private readonly IDatabaseService _database;
        private readonly IUnityContainer _container;
        private readonly IAppSettingService _appSetting;
        private ObservableCollection<HierarchyViewModel> _hierarchies;
        private HierarchyViewModel _selectedHierarchy;
        private DelegateCommand _pasteCommand;

        public ResultTreeViewModel(IEventAggregator @event, IDatabaseService database, IUnityContainer container, IAppSettingService appSetting)
        {
            _event = @event;
            _database = database;
            _container = container;
            _appSetting = appSetting;
            _hierarchies = new ObservableCollection<HierarchyViewModel>();

            // The file name is published before the tree is built, so listeners learn which file
            // opened even if loading the tree fails.
            _database.DatabaseLoaded += (sender, e) =>
            {
                _event.GetEvent<DatabaseOpenedEvent>().Publish(_database.Filename);
                LoadRootHierarchy();
            };
            _database.DatabaseClosed += (sender, e) =>
            {
                Hierarchies.Clear();
            };
            // Subscribes on the UI thread, but LoadRootHierarchy also uses the dispatcher itself,
            // so it works from either thread. The rebuild swaps in a new root view model, so only
            // the root ends up expanded.
            _event.GetEvent<ImportedTestResultsEvent>().Subscribe((testResults) =>
            {
                LoadRootHierarchy();
            }, ThreadOption.UIThread);
            // First() throws on an empty collection, so this event must only arrive once a
            // database has loaded the tree.
            _event.GetEvent<RefreshHierarchyEvent>().Subscribe(() =>
            {
                RefreshHierarchy(Hierarchies.First(), true);
            });
            // Runs on the publisher's thread; PasteCommand publishes from Task.Run, so the insert
            // happens off the UI thread while the loading dialog is shown.
            _event.GetEvent<PasteTestResultsEvent>().Subscribe((transData) =>
            {
                if (SelectedHierarchy != null && Hierarchies.Count > 0)
                {
                    _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                    // Count is the size of the collection InsertTestResults returns, and the
                    // confirmation message reports it.
                    int Count = _database.InsertTestResults(transData, SelectedHierarchy.Hierarchy).Count;
                    RefreshHierarchy(Hierarchies.First(), true);
                    _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(SelectedHierarchy.TestResults.ToList());
                    _event.GetEvent<HideLoadingDialogEvent>().Publish();
                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                    {
                        Title = Resources.Copy,
                        Ischeckupdate = "Hidden",
                        IsErrorMessage = "Hidden",
                        Isok = "Hidden",
                        IsOkBtn = "Visible",
                        Message = $"{Count} {Resources.CopyMsg}",
                    });
                }
                else
                {
                    // Reached when nothing is selected or the tree is empty. Format gets no
                    // arguments, so the resource text must not contain placeholders such as {0}.
                    _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
                    {
                        Title = Resources.Warning,
                        Ischeckupdate = "Hidden",
                        IsErrorMessage = "Hidden",
                        Isok = "Hidden",
                        IsOkBtn = "Visible",
                        Message = string.Format(Resources.NoHierarchyMsg, new string[] { }),
                    });
                }
            });
            // Republishes the current selection's results so listeners redraw them in the new
            // unit.
            _event.GetEvent<UnitTypeChangedEvent>().Subscribe(() =>
            {
                if (SelectedHierarchy != null)
                    _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(SelectedHierarchy.TestResults.ToList());
            });
            _event.GetEvent<RefreshTestResultsEvent>().Subscribe(() =>
            {
                if (SelectedHierarchy != null)
                    _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(SelectedHierarchy.TestResults.ToList());
            });
        }

        /// <summary>
        /// Expects a Root-level row to exist. GetChildren then loads its related records before the
        /// view model wraps it.
        /// </summary>
        private void LoadRootHierarchy()
        {
            var rootLevel = _database.Database.Get<Core.Models.Hierarchy>(hierarchy => hierarchy.Level == HierarchyLevel.Root);
            _database.Database.GetChildren(rootLevel);
            var tree = ConvertHierarchy(rootLevel);
            // Hierarchies is bound to the view, so it is changed through the dispatcher. This also
            // hides the loading dialog that the callers show.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                Hierarchies.Clear();
                Hierarchies.Add(tree);
                // Assigning through the property publishes the root's results via its setter.
                SelectedHierarchy = Hierarchies.First();
                SelectedHierarchy.IsExpanded = true;
                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            });
        }

        /// <summary>
        /// Depth-first traversal, each parent before its children. With isRecursive false, only the
        /// given node refetches its results.
        /// </summary>
        private void RefreshHierarchy(HierarchyViewModel hierarchy, bool isRecursive = false)
        {
            hierarchy.FetchTestResults();
            if (isRecursive)
            {
                foreach (var child in hierarchy.Children)
                {
                    RefreshHierarchy(child, isRecursive);
                }
            }
        }

        /// <summary>
        /// Walks up through Parent, adding the same list at each level until it passes the root.
        /// For leaf→mid→root, that is three AddRange calls.
        /// </summary>
        private void UpdateTestResultToParent(HierarchyViewModel hierarchy, List<TestResult> testResults)
        {
            if (hierarchy == null)
                return;
            hierarchy.TestResults.AddRange(testResults);
            UpdateTestResultToParent(hierarchy.Parent, testResults);
        }

        /// <summary>
        /// Resolved from the container so that HierarchyViewModel gets its own dependencies
        /// injected.
        /// </summary>
        private HierarchyViewModel ConvertHierarchy(Core.Models.Hierarchy rootLevel)
        {
            var tree = _container.Resolve<HierarchyViewModel>();
            tree.Hierarchy = rootLevel;
            return tree;
        }

        /// <summary>
        /// Accepts one SummaryTestResult or a multi-selection List&lt;object&gt;. The target must
        /// be a node other than the root. In any other case Effects keeps its default, and the drop
        /// is refused.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var testResults = dropInfo.Data as List<object>;
            var sourceItem = dropInfo.TargetItem as HierarchyViewModel;
            if (dropInfo.Data is SummaryTestResult || testResults is not null)
            {
                if (sourceItem is not null && sourceItem.Level != HierarchyLevel.Root)
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                    dropInfo.Effects = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Drop does not check for the root level; it relies on DragOver having refused the root.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var testResult = dropInfo.Data as SummaryTestResult;
            var testResults = dropInfo.Data as List<object>;
            var selectedHierarchy = dropInfo.TargetItem as HierarchyViewModel;
            if (testResult is not null || testResults is not null)
            {
                if (selectedHierarchy is not null)
                {
                    if (testResult is not null)
                    {
                        // With EditProjectName on, each dropped result's project is renamed to the
                        // target node's name.
                        if (_appSetting.EditProjectName)
                        {
                            testResult.Project = selectedHierarchy.Name;
                        }
                        selectedHierarchy.Hierarchy.TestResults.Add(testResult.TestResult);

                    }
                    else if (testResults is not null)
                    {
                        if (_appSetting.EditProjectName)
                        {
                            foreach (var testResult1 in testResults)
                            {
                                (testResult1 as SummaryTestResult).Project = selectedHierarchy.Name;
                            }
                            // The list's elements are treated as SummaryTestResult, and their
                            // underlying TestResult entities are appended to the target's model.
                            selectedHierarchy.Hierarchy.TestResults.AddRange(testResults.ConvertAll(testResult => (testResult as SummaryTestResult).TestResult));
                        }
                        else
                        {
                            selectedHierarchy.Hierarchy.TestResults.AddRange(testResults.ConvertAll(testResult => (testResult as SummaryTestResult).TestResult));
                        }
                    }
                    // UpdateWithChildren saves the node's relationship to its new results. Running
                    // it in a transaction applies these writes together.
                    _database.Database.RunInTransaction(() =>
                    {
                        _database.Database.UpdateWithChildren(selectedHierarchy.Hierarchy);
                    });
                    // The whole tree is refreshed from the root, and then the target's subtree
                    // again. The results published next come from the current SelectedHierarchy,
                    // not from the drop target.
                    RefreshHierarchy(Hierarchies.First(), true);
                    RefreshHierarchy(selectedHierarchy, true);
                    _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(SelectedHierarchy.TestResults.ToList());
                }
            }
        }

        public ObservableCollection<HierarchyViewModel> Hierarchies
        {
            get { return _hierarchies; }
            set { SetProperty(ref _hierarchies, value); }
        }

        /// <summary>
        /// The setter publishes for every non-null assignment, including one that assigns the node
        /// already selected, so list views reload.
        /// </summary>
        public HierarchyViewModel SelectedHierarchy
        {
            get { return _selectedHierarchy; }
            set
            {
                SetProperty(ref _selectedHierarchy, value);
                if (_selectedHierarchy != null)
                    _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(SelectedHierarchy.TestResults.ToList());
            }
        }

        /// <summary>
        /// Created lazily on first access. A clipboard object that is not a TransferTestResult
        /// becomes null through the as cast. Publishing inside Task.Run moves the paste handler's
        /// database work onto a thread-pool thread.
        /// </summary>
        public DelegateCommand PasteCommand => _pasteCommand ?? (_pasteCommand = new DelegateCommand(async () =>
            {
                if (Clipboard.ContainsData("TestDataProFormat"))
                {
                    var transData = Clipboard.GetData("TestDataProFormat") as TransferTestResult;
                    await Task.Run(() =>
                    {
                        _event.GetEvent<PasteTestResultsEvent>().Publish(transData);
                    });
                }
            }));
    }
}
