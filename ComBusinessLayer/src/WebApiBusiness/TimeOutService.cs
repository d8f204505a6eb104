/*
 * Measures local wall-clock time since construction and reports whether it exceeds one interval,
 * read as seconds by isTimeOut and as milliseconds by isTimeOutByMilliseconds.
 */
using System;

namespace ComBusinessLayer.WebApiBusiness
{
    public class TimeOutService
    {
        public long lastTicks;
        public long elapsedTicks;

        private int timeOutInterval = 10;

        public TimeOutService(int interval)
        {
            this.timeOutInterval = interval;
            this.lastTicks = DateTime.Now.Ticks;
        }

        public bool isTimeOut()
        {
            this.elapsedTicks = DateTime.Now.Ticks - this.lastTicks;

            TimeSpan span = new TimeSpan(this.elapsedTicks);
            // The comparison is strictly greater: with an interval of 10, exactly 10.0 s elapsed
            // is not a timeout, but 10.5 s is.
            if (span.TotalSeconds > this.timeOutInterval)
            {
                return true;
            }

            return false;
        }

        public bool isTimeOutByMilliseconds()
        {
            this.elapsedTicks = DateTime.Now.Ticks - this.lastTicks;

            TimeSpan span = new TimeSpan(this.elapsedTicks);
            if (span.TotalMilliseconds > this.timeOutInterval)
            {
                return true;
            }

            return false;
        }
    }
}
