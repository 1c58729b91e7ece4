/*
 * GetOffset adds up the Format lengths of all ancestors: a parent "AB" under a root "CDE" gives 2
 * + 3 + 0 = 5.
 */
namespace Twilight.Module.Core.Models
{
    public class LabelHierarchy
    {
        public string Format { get; set; }
        public HierarchyLevel Level { get; set; }
        public LabelHierarchy Parent { get; set; }

        public int GetOffset()
        {
            if (Parent != null)
                return Parent.Format.Length + Parent.GetOffset();
            else
                return 0;
        }
    }
}
