using Prism.Events;
using System.IO;
using System.Windows;
using Twilight.Infrastructure.Events;

namespace Twilight
{
    /// <summary>
    /// The Shell: the dialog host "RootRegion", the ribbon and the places that the modules fill
    /// (see Twilight.Infrastructure.ShellRegions). Its title names the open project.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(IEventAggregator @event)
        {
            InitializeComponent();
            // Published with the project's file name, also from background threads.
            @event.GetEvent<DatabaseOpenedEvent>().Subscribe(file => Title = "Twilight - " + Path.GetFileNameWithoutExtension(file), ThreadOption.UIThread);
        }
    }
}
