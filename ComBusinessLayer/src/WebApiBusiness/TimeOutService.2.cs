/*
 * Measures the time elapsed since construction against a fixed interval. The interval counts as
 * seconds or milliseconds depending on which check is called.
 */
using System;

namespace ComBusinessLayer.WebApiBusiness
{
    public class TimeOutService
    {
        /// <summary>
        /// Start time in DateTime ticks. It is set only in the constructor, so every check measures
        /// from construction.
        /// </summary>
        public long lastTicks;
        /// <summary>
        /// Overwritten by each check call with the latest elapsed ticks.
        /// </summary>
        public long elapsedTicks;

        private int mintInterval = 10;

        public TimeOutService(int interval)
        {
            mintInterval = interval;
            lastTicks = DateTime.Now.Ticks;
        }
        public bool isTimeOut()
        {
            elapsedTicks = DateTime.Now.Ticks - lastTicks;
            TimeSpan elapsedSpan = new TimeSpan(elapsedTicks);
            // The comparison is strict, so exactly mintInterval seconds is not yet a timeout.
            if (elapsedSpan.TotalSeconds > mintInterval)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool isTimeOutByMilliseconds()
        {
            elapsedTicks = DateTime.Now.Ticks - lastTicks;
            TimeSpan elapsedSpan = new TimeSpan(elapsedTicks);
            // The same mintInterval is read as milliseconds here, e.g. 10 means 10 ms rather than
            // 10 s.
            if (elapsedSpan.TotalMilliseconds > mintInterval)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
