/*
 * Forwards toast and dialog requests to static Java UI methods, passing the arguments in the order
 * each Java method takes them.
 */
namespace Race
{
    public class AndroidUIThread : AndroidBridge, IUIThread
    {
        protected override string javaClassName
        {
            get { return "com.caldevik.challengecar.base.platform.AdvanceUIUtil"; }
        }

        public void showToast(string content, bool isLong)
        {
            callStatic("showToast", content, isLong);
        }

        public void showSimpleDialog(string title, string content, string buttonText)
        {
            callStatic("showDialog", title, content, buttonText);
        }

        /// <summary>
        /// Here content comes before title, unlike showSimpleDialog, and the Java call receives
        /// them in that same order.
        /// </summary>
        public void showExitDialog(string content, string title, string exitButtonText, string cancelButtonText)
        {
            callStatic("exitDialog", content, title, exitButtonText, cancelButtonText);
        }
    }
}
