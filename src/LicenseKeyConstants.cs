/*
 * Limits shared by key generation and validation: the range of prime values per group, base 35 for
 * the groups, four groups, a four-digit checksum, and a minimum data ID length of 15.
 */
namespace RegGuard
    {
    class LicenseKeyConstants
        {
        public const int MIN_PRIME_NUMBER = 42900;
        public const int MAX_PRIME_NUMBER = 1499999;
        public const int NUMBER_RADIX = 35;
        public const int NUMBER_SUBKEYS = 4;
        public const int LEN_SUBKEY = 4;
        public const int DATAID_MIN_LENGTH = 15;
        }
    }
