/*
 * Runs the static init method on the Java platform class named below, and exposes nothing else.
 */
namespace Race
{
    public class AndroidContext : AndroidBridge
    {
        protected override string javaClassName
        {
            get { return "com.caldevik.challengecar.base.platform.PlatformManager"; }
        }

        public void initPlatformContext()
        {
            callStatic("init");
        }
    }
}
