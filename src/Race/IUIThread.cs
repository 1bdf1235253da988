/*
 * Native pop-ups shown on the platform's UI thread: a short or long toast, a one-button dialog and
 * the exit confirmation.
 */
namespace Race
{
    public interface IUIThread
    {
        void showToast(string content, bool isLong);

        void showSimpleDialog(string title, string content, string buttonText);

        void showExitDialog(string content, string title, string exitButtonText, string cancelButtonText);
    }
}
