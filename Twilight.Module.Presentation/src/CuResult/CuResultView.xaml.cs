/*
 * Code-behind for a XAML view whose constructor only loads its markup.
 */
namespace Twilight.Module.Presentation.CuResult
{
    /// <summary>
    /// CU结果 View
    /// </summary>
    public partial class CuResultView
    {
        public CuResultView()
        {
            InitializeComponent();
        }
    }
}
