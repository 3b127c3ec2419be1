/*
 * Reports the current time from the device clock in UTC, either as a DateTime or as whole Unix
 * seconds.
 */
using System;

namespace zaltanix.coreserver.controllers
{
    public class ServerTimeController
    {
        public DateTime GetServerTime()
        {
            return DateTime.UtcNow;
        }

        public int GetServerTimestamp()
        {
            return (int) DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
