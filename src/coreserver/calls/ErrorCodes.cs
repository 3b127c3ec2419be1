/*
 * Integer error codes grouped by range: 1 for a general call error, the 100s for chests and the
 * 200s for gacha spins.
 */
namespace zaltanix.coreserver.calls
{
    public static class ErrorCodes
    {
        public const int ResultCallError = 1;
        public const int ChestsInvalidInstanceId = 100;
        public const int ChestsInvalidState = 101;
        public const int ChestsNotEnoughResources = 102;
        public const int ChestsInvalidTime = 103;
        public const int SpinNotFound = 200;
        public const int SpinNotActive = 201;
        public const int SpinInvalidDate = 202;
        public const int SpinNotEnoughResources = 203;
    }
}
