/*
 * Holds ReportController's constructor, which keeps the region manager and the PDF report service
 * in fields and builds a Mapping through Init while the controller is created.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Express;
using Twilight.Module.Core;
using Twilight.Module.Presentation.Views;
using Twilight.Module.Report.Views;
using Twilight.Module.Report.Services;
using GALRILOR.TestPro.DatabaseManagement.Tables;
using Twilight.Module.Report.Models;
using Twilight.Module.Report.ViewModels;
using GALRILOR.TestPro.DatabaseManagement.Tables.Extensions;
using Twilight.Control;
using Twilight.Control.Extensions;
using Twilight.Control.UC3000;
using Twilight.Infrastructure.Models;
using Twilight.Module.Presentation.ViewModels;

namespace Twilight.Module.Report.Controllers
{
    public partial class ReportController : IReportController
    {
        private readonly IRegionManager _regionManager;
        private readonly IPDFReportService _pdfReportService;

        public ReportController(
            IRegionManager regionManager,
            IPDFReportService pdfReportService)
        {
            _regionManager = regionManager;
            _pdfReportService = pdfReportService;

            // Built before the constructor returns, so map is already set by the time any other
            // member of the controller runs; its private setter keeps code outside the class from
            // replacing it.
            map = new Mapping().Init();
        }

        private Mapping map { get; set; }
    }
}
