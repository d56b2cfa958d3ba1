using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nortevan.PhoneApp
{
    public static class Extensions
    {
        /// <summary>
        /// Relative text such as "just now", "1 minute ago" or "3 days ago".
        /// </summary>
        public static string TimeAgo(this DateTimeOffset dateTime)
        {
            // Age is measured against the local clock; a time in the future gives a negative age,
            // which reads "just now".
            var age = DateTimeOffset.Now - dateTime;

            if (age.TotalMinutes < 1)
            {
                return "just now";
            }

            if (age.TotalHours < 1)
            {
                return Ago((int)age.TotalMinutes, "minute");
            }

            if (age.TotalDays < 1)
            {
                return Ago((int)age.TotalHours, "hour");
            }

            if (age.TotalDays < 30)
            {
                return Ago((int)age.TotalDays, "day");
            }

            // Months count as 30 days and years as 365, both truncated: 59 days reads "1 month
            // ago" and 400 days reads "1 year ago".
            return age.TotalDays < 365 ? Ago((int)(age.TotalDays / 30), "month") : Ago((int)(age.TotalDays / 365), "year");
        }

        private static string Ago(int count, string unit)
        {
            return count == 1 ? $"1 {unit} ago" : $"{count} {unit}s ago";
        }

        /// <summary>
        /// Cuts the text into pieces of at most size characters, in order.
        /// </summary>
        public static IEnumerable<string> Chunk(this string text, int size)
        {
            // size must be above zero: 0 never moves i on, and a negative size makes Substring
            // throw. "abcde" in 2s gives "ab", "cd", "e".
            for (var i = 0; i < text.Length; i += size)
            {
                yield return text.Substring(i, Math.Min(size, text.Length - i));
            }
        }

        /// <summary>
        /// Waits for the semaphore; disposing the result releases it.
        /// </summary>
        public static async Task<IDisposable> UseWaitAsync(this SemaphoreSlim semaphore)
        {
            await semaphore.WaitAsync();

            return new SemaphoreReleaser(semaphore);
        }

        private class SemaphoreReleaser : IDisposable
        {
            private readonly SemaphoreSlim _semaphore;

            public SemaphoreReleaser(SemaphoreSlim semaphore)
            {
                _semaphore = semaphore;
            }

            /// <summary>
            /// Dispose only once, since each call releases one count.
            /// </summary>
            public void Dispose()
            {
                _semaphore.Release();
            }
        }
    }
}
