namespace Twilight.Infrastructure.Services
{
    public interface IDialogService
    {
        /// <summary>Shows a message dialog with an OK button.</summary>
        void ShowErrorMessageBox(string title, string message);
    }
}
