/*
 * Carries a title and six on/off choices for which graphs appear in a PDF report. Every property
 * is backed by a field and set through SetProperty, so bound controls are notified only on actual
 * changes.
 */
using Prism.Mvvm;

namespace Twilight.Module.Database.PDFSettings
{
    /// <summary>
    /// PDF文件图表设置的参数
    /// </summary>
    public class PDFSettingsViewModel : BindableBase
    {
        #region Fields

        private string _title;
        private bool _showPSNEXTGraph;
        private bool _showPSACRFGraph;
        private bool _showPSACRNGraph;
        private bool _showELTCTLGraph;
        private bool _showRLLocatorGraph;
        private bool _showNEXTLocatorGraph;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Assigns nothing, so Title starts null and all six graph flags start false.
        /// </summary>
        public PDFSettingsViewModel()
        {
        }

        #endregion Constructors

        #region Properties

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Each Show flag is read on its own; nothing here limits how many graphs may be on at
        /// once.
        /// </summary>
        public bool ShowPSNEXTGraph
        {
            get { return _showPSNEXTGraph; }
            set { SetProperty(ref _showPSNEXTGraph, value); }
        }

        public bool ShowPSACRFGraph
        {
            get { return _showPSACRFGraph; }
            set { SetProperty(ref _showPSACRFGraph, value); }
        }

        public bool ShowPSACRNGraph
        {
            get { return _showPSACRNGraph; }
            set { SetProperty(ref _showPSACRNGraph, value); }
        }

        public bool ShowELTCTLGraph
        {
            get { return _showELTCTLGraph; }
            set { SetProperty(ref _showELTCTLGraph, value); }
        }

        public bool ShowRLLocatorGraph
        {
            get { return _showRLLocatorGraph; }
            set { SetProperty(ref _showRLLocatorGraph, value); }
        }

        public bool ShowNEXTLocatorGraph
        {
            get { return _showNEXTLocatorGraph; }
            set { SetProperty(ref _showNEXTLocatorGraph, value); }
        }

        #endregion Properties
    }
}
