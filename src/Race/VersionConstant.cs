/*
 * Protocol and build version numbers. The const values are compiled into their callers, while the
 * two static fields can change at run time.
 */
namespace Race{
    public class VersionConstant{
        /// <summary>
        /// Has no initializer, so it starts at the byte default of zero.
        /// </summary>
        public static byte HTTP_PROTOCOL_HEAD_VERSION;
        public static short HTTP_PROTOCOL_BODY_VERSION = 8;
        public const int CLIENT_VERSION_CODE = 92;
        public const string CLIENT_VERSION_NAME = "0.00.92";
        public const int PACKAGE_RES_VERSION = 163;
    }
}
