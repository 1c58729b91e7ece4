// Stand-in for MaterialDesignThemes.Wpf.DialogHost of the MaterialDesignThemes library: a content
// control that shows one dialog at a time over its own content. Show(content, identifier) opens the
// dialog on the loaded host with that Identifier and returns a task that ends with the parameter
// given to CloseDialogCommand when the dialog is closed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        private static readonly HashSet<DialogHost> LoadedInstances = new HashSet<DialogHost>();

        /// <summary>
        /// Closes the dialog of the host that the command is routed to; the command parameter
        /// becomes the result of the task that Show returned.
        /// </summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand("CloseDialog", typeof(DialogHost));

        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(
            nameof(Identifier), typeof(object), typeof(DialogHost), new PropertyMetadata(null));

        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(
            nameof(DialogContent), typeof(object), typeof(DialogHost), new PropertyMetadata(null));

        private static readonly DependencyPropertyKey IsOpenPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsOpen), typeof(bool), typeof(DialogHost), new PropertyMetadata(false));

        public static readonly DependencyProperty IsOpenProperty = IsOpenPropertyKey.DependencyProperty;

        private TaskCompletionSource<object> _session;
        private IInputElement _focusBeforeOpen;

        static DialogHost()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(typeof(DialogHost)));
            CommandManager.RegisterClassCommandBinding(typeof(DialogHost),
                new CommandBinding(CloseDialogCommand, OnCloseDialogExecuted, OnCloseDialogCanExecute));
        }

        public DialogHost()
        {
            Loaded += (s, e) => LoadedInstances.Add(this);
            Unloaded += (s, e) => LoadedInstances.Remove(this);
        }

        /// <summary>Name by which Show finds this host.</summary>
        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        /// <summary>What the open dialog shows; null while no dialog is open.</summary>
        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            set { SetValue(DialogContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            private set { SetValue(IsOpenPropertyKey, value); }
        }

        /// <summary>
        /// Shows <paramref name="content"/> on the loaded host whose Identifier equals
        /// <paramref name="dialogIdentifier"/>. The task completes when the dialog is closed.
        /// </summary>
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            if (content == null) throw new ArgumentNullException(nameof(content));

            var hosts = LoadedInstances.Where(host => Equals(host.Identifier, dialogIdentifier)).ToList();
            if (hosts.Count == 0)
                throw new InvalidOperationException("No loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");
            if (hosts.Count > 1)
                throw new InvalidOperationException("More than one loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");

            return hosts[0].Open(content);
        }

        private Task<object> Open(object content)
        {
            if (IsOpen)
                throw new InvalidOperationException("DialogHost is already open.");

            _session = new TaskCompletionSource<object>();
            _focusBeforeOpen = Keyboard.FocusedElement;
            DialogContent = content;
            IsOpen = true;
            // Keyboard focus stays inside the host while the dialog is open, so the close command
            // sent to the focused element (a null target) reaches this host.
            if (!IsKeyboardFocusWithin) Focus();
            CommandManager.InvalidateRequerySuggested();
            return _session.Task;
        }

        private void Close(object parameter)
        {
            var session = _session;
            _session = null;
            // Focus goes back where it was before the dialog, or stays on the host, before the
            // dialog's content (which may hold it) leaves the tree.
            var restore = _focusBeforeOpen as DependencyObject;
            _focusBeforeOpen = null;
            if (restore == null || PresentationSource.FromDependencyObject(restore) == null || Keyboard.Focus((IInputElement)restore) != restore)
                Focus();
            // The content is taken out of the tree so the same view can be shown again later.
            DialogContent = null;
            IsOpen = false;
            CommandManager.InvalidateRequerySuggested();
            session?.TrySetResult(parameter);
        }

        private static void OnCloseDialogCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A closed host leaves the command to an outer host.
            e.CanExecute = ((DialogHost)sender).IsOpen;
        }

        private static void OnCloseDialogExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var host = (DialogHost)sender;
            if (!host.IsOpen) return;
            host.Close(e.Parameter);
            e.Handled = true;
        }
    }
}
