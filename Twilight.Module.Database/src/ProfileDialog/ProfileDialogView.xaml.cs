/*
 * Code-behind for the profile dialog control; its constructor only calls InitializeComponent, so
 * the control's layout comes entirely from its XAML.
 */
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using System.Windows;
using System.Windows.Controls;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Recertification;

namespace Twilight.Module.Database.ProfileDialog
{
    /// <summary>
    /// ProfileDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileDialogView : UserControl
    {
        #region Constructors

        public ProfileDialogView()
        {
            this.InitializeComponent();
        }

        #endregion Constructors
    }
}
