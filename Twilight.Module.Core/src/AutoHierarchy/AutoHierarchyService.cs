/*
 * Files test results into a stored tree of Hierarchy nodes under the root, one tree level per
 * non-label segment of the LabelHierarchy list. AutoHierarchy first works out how long a label
 * must be, then passes each result with a long enough label to ImportToHierarchy. That method
 * finds or creates the project node named by the result's Project. It then walks the segments in
 * list order, reusing or inserting one child node per segment cut from the label. Finally it
 * points the result at the deepest node, so the segment list's order sets the tree's nesting
 * order.
 */
using SQLiteNetExtensions.Extensions;
using System.Collections.Generic;
using System.Linq;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.AutoHierarchy
{
    public class AutoHierarchyService : IAutoHierarchyService
    {
        private readonly IDatabaseService _databaseService;

        public AutoHierarchyService(IDatabaseService database)
        {
            _databaseService = database;
        }

        /// <summary>
        /// Each result is filed and updated on its own. A result whose Label is too short for the
        /// segments other than the label-level ones is skipped.
        /// </summary>
        public void AutoHierarchy(IEnumerable<LabelHierarchy> hierarchies, IEnumerable<TestResult> testResults)
        { 
            // This ends as the offset plus format length of the last non-label segment enumerated.
            // For example, segments at offset 0 length 3 and then offset 3 length 2 give 5, so a
            // label needs at least five characters.
            int totalLevel = 0;
            foreach (var hierarchy in hierarchies)
            {
                // Label-level segments are never read, so only the others must fit in the label.
                if (hierarchy.Level != HierarchyLevel.Label)
                    totalLevel = hierarchy.GetOffset() + hierarchy.Format.Length;
            }

            foreach (var testResult in testResults)
            {
                // A result that fails this check is left untouched and keeps its old HierarchyId.
                if (totalLevel <= testResult.Label.Length)
                {
                    ImportToHierarchy(hierarchies, testResult);
                }
                else
                {
                    continue;
                }
            }
        }

        private void ImportToHierarchy(IEnumerable<LabelHierarchy> hierarchies, TestResult testResult)
        {
            // The root and project are looked up again for each result, so a project inserted for
            // one result is found for the next.
            var rootHierarchy =
                _databaseService.Database.Get<Hierarchy>(hierarchy => hierarchy.Level == HierarchyLevel.Root);
            _databaseService.Database.GetChildren(rootHierarchy);

            List<Hierarchy> projectHierarchies =
                rootHierarchy.Children.Where(hierarchy => hierarchy.Name.Equals(testResult.Project) && hierarchy.Level == HierarchyLevel.Project)
                                      .ToList();

            Hierarchy currentProject;
            if (projectHierarchies.Count > 0)
            {
                currentProject = projectHierarchies.First();
            }
            else
            {
                currentProject = new Hierarchy()
                {
                    Name = testResult.Project,
                    Level = HierarchyLevel.Project
                };

                _databaseService.Database.Insert(currentProject);
                rootHierarchy.Children.Add(currentProject);
                // The new project's ParentId was never set, so the insert alone leaves it
                // unlinked; this call stores its link to the root.
                _databaseService.Database.UpdateWithChildren(rootHierarchy);
            }

            var currentHierarchy = currentProject;
            foreach (var hierarchy in hierarchies)
            {
                if(hierarchy.Level == HierarchyLevel.Label)
                {
                    continue;
                }

                // Reloads the current node's children from the database, because a node inserted
                // in the previous pass has none loaded.
                _databaseService.Database.GetChildren(currentHierarchy);
                string currentName = testResult.Label.Substring(hierarchy.GetOffset(), hierarchy.Format.Length);

                var filteredHierachy = currentHierarchy.Children
                    .Where(item => item.Name == currentName && item.Level == hierarchy.Level)
                    .ToList();

                // Keeps only matches whose ancestor chain, loaded one parent at a time, ends at a
                // project with the same name.
                filteredHierachy = filteredHierachy
                    .Where(item =>
                    {
                        do
                        {
                            _databaseService.Database.GetChildren(item);
                            item = item.Parent;
                        } while (item.Level != HierarchyLevel.Project);

                        return item.Name == currentProject.Name;
                    })
                    .ToList();

                if (filteredHierachy.Count > 0)
                {
                    currentHierarchy = filteredHierachy.First();
                }
                else
                {
                    var newHierarchy = new Hierarchy()
                    {
                        Name = currentName,
                        Level = hierarchy.Level
                    };

                    // The link is made by ParentId only; the next pass reloads children from the
                    // database rather than relying on a Children list.
                    newHierarchy.ParentId = currentHierarchy.Id;
                    _databaseService.Database.Insert(newHierarchy);
                    currentHierarchy = newHierarchy;
                }
            }

            // Label-level segments add no node, so the result hangs on the deepest non-label node,
            // or on the project if there are none.
            testResult.HierarchyId = currentHierarchy.Id;
            _databaseService.Database.Update(testResult);
        }
    }
}
