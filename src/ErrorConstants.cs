/*
 * Error codes that Demo and LicenseKey store in their nErrorNumber fields and return from
 * GetLastError. 0 means success and each other value names one kind of failure; callers compare
 * against these constants rather than the raw numbers.
 */
namespace RegGuard
    {
    public class ErrorConstants
        {
        public const int REG_NOERROR = 0;
        public const int REG_ERR_NODATAID = 1001;
        public const int REG_ERR_DATAIDSHORT = 1002;
        public const int REG_ERR_ILLEGALDATAID = 1003;
        public const int REG_ERR_NOKEY = 1004;
        public const int REG_ERR_WRONGPASSWORD = 1005;
        public const int REG_ERR_CANTCREATE = 1011;
        public const int REG_ERR_CANTREAD = 1012;
        public const int REG_ERR_CANTWRITE = 1013;
        public const int REG_ERR_SYSTIMEOLD = 1021;
        public const int REG_ERR_DATACORRUPT = 1022;
        }
    }
