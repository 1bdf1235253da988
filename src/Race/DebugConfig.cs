/*
 * Two process-wide static flags that are false until set.
 */
namespace Race {
  public class DebugConfig {
    public static bool s_isDebugMode;
    public static bool s_isFree;
  }
}
