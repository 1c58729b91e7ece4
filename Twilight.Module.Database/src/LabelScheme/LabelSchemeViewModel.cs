using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using System.Linq;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Database.LabelScheme
{
    /// <summary>
    /// A label scheme: the label read from left to right as segments, each as long as its Format
    /// text and naming one hierarchy level. "BBFF" as Building "BB" and Floor "FF" files the label
    /// "A102" under building "A1", floor "02".
    /// </summary>
    public class LabelSchemeViewModel : BindableBase
    {
        public LabelSchemeViewModel()
        {
            LabelHierarchies = new ObservableCollection<LabelHierarchy>();
        }

        public ObservableCollection<LabelHierarchy> LabelHierarchies { get; }

        public HierarchyLevel[] Levels { get; } =
        {
            HierarchyLevel.Building, HierarchyLevel.Floor, HierarchyLevel.Room,
            HierarchyLevel.Rack, HierarchyLevel.Panel, HierarchyLevel.Label
        };

        private DelegateCommand _addCommand;

        /// <summary>
        /// Each new segment follows the last one, whose Format length gives its offset.
        /// </summary>
        public DelegateCommand AddCommand =>
            _addCommand ?? (_addCommand = new DelegateCommand(() =>
            {
                LabelHierarchies.Add(new LabelHierarchy
                {
                    Format = "",
                    Level = HierarchyLevel.Building,
                    Parent = LabelHierarchies.LastOrDefault()
                });
            }));

        private DelegateCommand _removeCommand;

        /// <summary>
        /// Removes the last segment, so no segment loses its parent.
        /// </summary>
        public DelegateCommand RemoveCommand =>
            _removeCommand ?? (_removeCommand = new DelegateCommand(() =>
            {
                if (LabelHierarchies.Count > 0)
                    LabelHierarchies.RemoveAt(LabelHierarchies.Count - 1);
            }));
    }
}
