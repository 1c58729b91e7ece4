/*
 * Builds and edits a tree of view models that mirrors Hierarchy rows stored through SQLite-Net
 * extensions. Assigning Hierarchy loads the row's children and resolves one child view model per
 * child from the Unity container, assigning each the same way, so setting the root builds the
 * whole tree. Each node then totals the test results of its entire subtree. Commands add children
 * at later levels, rename, delete a subtree after confirmation, expand or collapse, and paste
 * results. Additions and deletions write to the database first and only then change the view-model
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MaterialDesignThemes.Wpf;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using SQLiteNetExtensions.Extensions;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Database.ProfileDialog;
using Unity;

namespace Twilight.Module.Database.ResultTree
{
    /// <summary>
    /// This class represents HierarchyViewModel object.
    /// </summary>
    public class HierarchyViewModel : BindableBase
    {
        private readonly IEventAggregator _event;
        private readonly IDatabaseService _database;
        /// <summary>
        /// Used to resolve child view models and the profile dialog, so each child gets its
        /// dependencies injected the same way as this node.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Constructor.
        /// </summary>
        public HierarchyViewModel(IEventAggregator @event, IDatabaseService database, IUnityContainer container)
        {
            _event = @event;
            _database = database;
            _container = container;

            // In this class both collections are only cleared and refilled, never replaced, so
            // bindings keep pointing at the same instances.
            Children = new ObservableCollection<HierarchyViewModel>();
            TestResults = new ObservableCollection<TestResult>();
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        private Hierarchy _hierarchy;

        public Hierarchy Hierarchy
        {
            get => _hierarchy;
            set
            {
                SetProperty(ref _hierarchy, value);
                // The backing fields are written directly to skip the Name setter, which would
                // write the row back to the database, and to skip the Level setter.
                _name = _hierarchy.Name;
                _level = _hierarchy.Level;

                // Fetch child hierarchies
                _database.Database.GetChild(_hierarchy, "Children");

                // Clearing first lets a reassigned node drop its old children. Each new child view
                // model assigns its own Hierarchy, which recurses down its whole subtree before
                // its Parent is set.
                Children.Clear();
                Children.AddRange(_hierarchy.Children.ConvertAll(hierarchy =>
                {
                    var viewModel = _container.Resolve<HierarchyViewModel>();
                    viewModel.Hierarchy = hierarchy;
                    viewModel.Parent = this;
                    return viewModel;
                }));
                // Totals are computed only after the children exist. Each level rereads its full
                // subtree, so a result on a node at depth three is counted by that node and again
                // by each of its ancestors.
                FetchTestResults();
            }
        }

        // get,set HierarchyViewModel's test data
        public void FetchTestResults()
        {
            // Rebuilds the result list and the four counters from the database on every call;
            // RefreshRoot calls it again after a delete.
            TestResults.Clear();

            // Fetch test results in this and child hierarchies
            _database.Database.GetChildren(_hierarchy);
            TestResults.AddRange(GetAllTestResults(_hierarchy));
            // Counters reset before counting, and any ResultType other than the four below is not
            // counted. Example: Pass, Pass, MarginalFail gives Pass 2, StarFail 1, and the other
            // two 0.
            Pass = 0;
            StarPass = 0;
            Fail = 0;
            StarFail = 0;
            foreach (var result in TestResults)
            {
                switch (result.ResultType)
                {
                    case ResultType.Pass:
                        Pass += 1;
                        break;
                    case ResultType.MarginalPass:
                        StarPass += 1;
                        break;
                    case ResultType.Fail:
                        Fail += 1;
                        break;
                    case ResultType.MarginalFail:
                        StarFail += 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Depth-first gather: this node's results first, then each child's subtree in order. The
        /// caller must already have loaded the relationships of the node passed in; each child is
        /// loaded here before it is visited.
        /// </summary>
        private IEnumerable<TestResult> GetAllTestResults(Hierarchy hierarchy)
        {
            var result = new List<TestResult>();
            result.AddRange(hierarchy.TestResults);

            foreach (var child in hierarchy.Children)
            {
                _database.Database.GetChildren(child);
                result.AddRange(GetAllTestResults(child));
            }

            return result;
        }

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                // Every set writes the name into the model and updates its row at once, so
                // Hierarchy must already be assigned.
                SetProperty(ref _name, value);
                Hierarchy.Name = _name;
                _database.Database.Update(Hierarchy);
            }
        }

        private int _pass;

        public int Pass
        {
            get => _pass;
            set => SetProperty(ref _pass, value);
        }

        private int _starpass;

        public int StarPass
        {
            get => _starpass;
            set => SetProperty(ref _starpass, value);
        }

        private int _fail;

        public int Fail
        {
            get => _fail;
            set => SetProperty(ref _fail, value);
        }

        private int _starfail;

        public int StarFail
        {
            get => _starfail;
            set => SetProperty(ref _starfail, value);
        }

        private HierarchyLevel _level;

        /// <summary>
        /// Changing Level only affects this view model and the command predicates below; the model
        /// and the database are left as they are.
        /// </summary>
        public HierarchyLevel Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        private ObservableCollection<HierarchyViewModel> _children;

        public ObservableCollection<HierarchyViewModel> Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        private HierarchyViewModel _parent;

        public HierarchyViewModel Parent
        {
            get => _parent;
            set => SetProperty(ref _parent, value);
        }

        private ObservableCollection<TestResult> _testResults;

        public ObservableCollection<TestResult> TestResults
        {
            get => _testResults;
            set => SetProperty(ref _testResults, value);
        }

        // add Projects,Building,Floor,Room,Rack,Panel data
        private void AddNewHierarchy(string name, HierarchyLevel level)
        {
            // Expanding first keeps the new child visible under this node.
            IsExpanded = true;

            var hierarchy = new Hierarchy
            {
                Name = name,
                Level = level
            };

            // The new row is inserted, added to this node's model and the parent saved with
            // UpdateWithChildren so the link is stored. The new row's own relationships are then
            // loaded before a view model is built for it.
            _database.Database.Insert(hierarchy);
            Hierarchy.Children.Add(hierarchy);
            _database.Database.UpdateWithChildren(Hierarchy);
            _database.Database.GetChildren(hierarchy);

            var hierarchyViewModel = _container.Resolve<HierarchyViewModel>();
            hierarchyViewModel.Hierarchy = hierarchy;
            hierarchyViewModel.Parent = this;

            // Only this node's collection gains the child. Ancestors' totals are left as they are,
            // since the new node starts with no results.
            Children.Add(hierarchyViewModel);
        }

        private DelegateCommand _newProjectCommand;

        /// <summary>
        /// Created on first access and then cached. It is offered only when Level is ordered before
        /// Project in HierarchyLevel. The other New commands follow the same pattern for their own
        /// levels, each adding one child with a default name.
        /// </summary>
        public DelegateCommand NewProjectCommand =>
            _newProjectCommand ?? (_newProjectCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Project", HierarchyLevel.Project);
            }, () => Level < HierarchyLevel.Project));

        private DelegateCommand _syncProjectCommand;

        public DelegateCommand SyncProjectCommand =>
            _syncProjectCommand ?? (_syncProjectCommand = new DelegateCommand(() =>
            {

            }, () => Level == HierarchyLevel.Project));

        private DelegateCommand _newProfileCommand;

        public DelegateCommand NewProfileCommand =>
            _newProfileCommand ?? (_newProfileCommand = new DelegateCommand(async () =>
            {
                // Resolves a fresh dialog view and shows it in the dialog host named RootRegion;
                // the awaited result is cast and discarded.
                var content = _container.Resolve<ProfileDialogView>();

                _ = (bool)await DialogHost.Show(content, "RootRegion");
            }, () => Level == HierarchyLevel.Project));

        private DelegateCommand _newBuildingCommand;

        public DelegateCommand NewBuildingCommand =>
            _newBuildingCommand ?? (_newBuildingCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Building", HierarchyLevel.Building);
            }, () => Level < HierarchyLevel.Building));

        private DelegateCommand _newFloorCommand;

        public DelegateCommand NewFloorCommand =>
            _newFloorCommand ?? (_newFloorCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Floor", HierarchyLevel.Floor);
            }, () => Level < HierarchyLevel.Floor));

        private DelegateCommand _newRoomCommand;

        public DelegateCommand NewRoomCommand =>
            _newRoomCommand ?? (_newRoomCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Room", HierarchyLevel.Room);
            }, () => Level < HierarchyLevel.Room));

        private DelegateCommand _newRackCommand;

        public DelegateCommand NewRackCommand =>
            _newRackCommand ?? (_newRackCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Rack", HierarchyLevel.Rack);
            }, () => Level < HierarchyLevel.Rack));

        private DelegateCommand _newPanelCommand;

        public DelegateCommand NewPanelCommand =>
            _newPanelCommand ?? (_newPanelCommand = new DelegateCommand(() =>
            {
                AddNewHierarchy("New Panel", HierarchyLevel.Panel);
            }, () => Level < HierarchyLevel.Panel));

        private DelegateCommand _deleteCommand;

        public DelegateCommand DeleteCommand =>
            _deleteCommand ?? (_deleteCommand = new DelegateCommand(() =>
            {
                // Offered on every level except Devices and Root. Nothing is deleted when the
                // command runs; the work sits in OkFunc, which runs only if the handler of the
                // confirmation event invokes it.
                var content = new DialogContent
                {
                    Title = Resources.Delete,
                    Message = Resources.DeleteHierarchyMsg + "\n\n" + Name,
                    OkFunc = () =>
                    {
                        // Loads each result fully so the recursive delete also removes its related
                        // rows. Descendant hierarchies and their results are removed first.
                        DeleteSubtree(Hierarchy);
                        // Recounts from the parent up to the root after the rows are gone, so
                        // every ancestor's totals drop. Only the root, which cannot be deleted,
                        // has no Parent.
                        RefreshRoot(Parent);
                        // Published after the recount, so the selection shows the parent's updated
                        // results in place of the deleted node's.
                        _event.GetEvent<SelectedHierarchyTestResultEvent>().Publish(Parent.TestResults.ToList());
                        // Detaching from the parent's collection removes this node and its whole
                        // view-model subtree from the tree.
                        Parent.Children.Remove(this);
                    }
                };

                _event.GetEvent<ShowConfirmationDialogEvent>().Publish(content);
            }, () => Level != HierarchyLevel.Devices && Level != HierarchyLevel.Root));

        /// <summary>
        /// Deletes in post-order: it loads the node's relationships, removes each child subtree,
        /// then this node's results, and last the node row itself. Example: a Room holding one Rack
        /// with two results deletes those two results, then the Rack, then the Room's own results
        /// and the Room.
        /// </summary>
        private void DeleteSubtree(Hierarchy hierarchy)
        {
            _database.Database.GetChildren(hierarchy);

            foreach (var child in hierarchy.Children)
            {
                DeleteSubtree(child);
            }

            foreach (var testResult in hierarchy.TestResults)
            {
                _database.FetchFullTestResult(testResult);
                _database.Database.Delete(testResult, true);
            }

            _database.Database.Delete(hierarchy);
        }

        /// <summary>
        /// Walks upward, recounting each node until it reaches one with no Parent. Example:
        /// deleting a Rack under Room, Floor, Building and the root recounts those four nodes, and
        /// each rereads its whole subtree.
        /// </summary>
        private void RefreshRoot(HierarchyViewModel hierarchy)
        {
            hierarchy.FetchTestResults();

            if (hierarchy.Parent != null)
            {
                RefreshRoot(hierarchy.Parent);
            }
        }

        private DelegateCommand _expandCommand;

        public DelegateCommand ExpandCommand =>
            _expandCommand ?? (_expandCommand = new DelegateCommand(() =>
            {
                // Sets IsExpanded on this node and every descendant view model, without touching
                // the database.
                ExpandChildren(this);
            }));

        private void ExpandChildren(HierarchyViewModel hierarchy)
        {
            hierarchy.IsExpanded = true;

            foreach (var child in hierarchy.Children)
            {
                ExpandChildren(child);
            }
        }

        private DelegateCommand _collapseCommand;

        public DelegateCommand CollapseCommand =>
            _collapseCommand ?? (_collapseCommand = new DelegateCommand(() =>
            {
                // The mirror of expand: it clears IsExpanded down the whole view-model subtree.
                CollapseChildren(this);
            }));

        private void CollapseChildren(HierarchyViewModel hierarchy)
        {
            hierarchy.IsExpanded = false;

            foreach (var child in hierarchy.Children)
            {
                CollapseChildren(child);
            }
        }

        private DelegateCommand _pasteCommand;

        public DelegateCommand PasteCommand =>
            _pasteCommand ?? (_pasteCommand = new DelegateCommand(async () =>
            {
                // Acts only when the clipboard holds this custom format; the stored object is then
                // published through PasteTestResultsEvent.
                if (Clipboard.ContainsData("TestDataProFormat"))
                {
                    var transData = Clipboard.GetData("TestDataProFormat") as TransferTestResult;
                    // Task.Run moves the Publish call off the calling thread, so subscribers run
                    // on a pool thread unless they subscribed with a UI-thread option.
                    await Task.Run(()=>_event.GetEvent<PasteTestResultsEvent>().Publish(transData));
                }
            }));

        private DelegateCommand _renameCommand;

        public DelegateCommand RenameCommand =>
            _renameCommand ?? (_renameCommand = new DelegateCommand(() =>
            {
                IsEditing = true;
            }));

        // edit data
        private bool _isEditing;

        public bool IsEditing
        {
            get => _isEditing;
            set => SetProperty(ref _isEditing, value);
        }
    }
}
