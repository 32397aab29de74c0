/*
 * Holds the shared running and paused flags plus an optional unpause time. It is a singleton
 * guarded by locking on the instance, so readers and writers on different threads see consistent
 * values. It starts running and not paused, with no unpause time.
 */
using System;
using Ninject;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    [Singleton]
    public class DataGatheringRunState : IDataGatheringRunState
    {
        private bool running;
        private bool paused;
        private Nullable<DateTime> unPauseDataGatheringAt;

        [Inject]
        public DataGatheringRunState()
        {
            running = true;
            paused = false;
        }

        public bool isNotRunning
        { 
            get
            {
                lock (this)
                {
                    return !running;
                }
            }
        }

        public bool isRunning
        {
            get
            {
                lock (this)
                {
                    return running;
                }
            }
        }

        public void setRunning(bool state)
        {
            lock (this)
            {
                running = state;
            }
        }

        public bool isPaused
        {
            get
            {
                lock (this)
                {
                    return paused;
                }
            }
        }

        public void setPaused(bool state)
        {
            lock (this)
            {
                paused = state;
            }
        }

        public void setUnPauseAt(Nullable<DateTime> when)
        {
            lock (this)
            {
                unPauseDataGatheringAt = when;
            }
        }

        /// <summary>
        /// True only when paused, an unpause time is set, and that time is at or before the given
        /// moment. For example, an unpause time of T asked at T or later gives true.
        /// setPaused(false) leaves the stored time in place.
        /// </summary>
        public bool shouldUnPause(DateTime when)
        {
            lock (this)
            {
                return paused && unPauseDataGatheringAt.HasValue && unPauseDataGatheringAt.Value <= when;
            }
        }
    }
}
