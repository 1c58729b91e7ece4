using System;

namespace GALRILOR.TestPro.SharedKernel
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 00:00; the time is taken as it stands, without a zone shift.
        /// </summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            return (long)(dateTime - UnixEpoch).TotalSeconds;
        }
    }
}
