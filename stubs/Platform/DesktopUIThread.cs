// Stand-in for the Android platform's native pop-ups (AndroidUIThread, Java toasts and dialogs):
// a desktop player has no native pop-ups, so each one is written to the log.
using UnityEngine;

namespace Race.Platform
{
    public class DesktopUIThread : IUIThread
    {
        public void showToast(string content, bool isLong)
        {
            Debug.Log("toast: " + content);
        }

        public void showSimpleDialog(string title, string content, string buttonText)
        {
            Debug.Log("dialog: " + title + ": " + content + " [" + buttonText + "]");
        }

        public void showExitDialog(string content, string title, string exitButtonText, string cancelButtonText)
        {
            Debug.Log("exit dialog: " + title + ": " + content + " [" + exitButtonText + "] [" + cancelButtonText + "]");
        }
    }
}
