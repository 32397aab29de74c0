/*
 * Holds one Windows performance counter for a single process's processor time, plus a caller-set
 * flag. The constructor creates the counter, the property can swap it, and the dispose pattern
 * releases it once.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Management.Automation;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers {
    public class PerformanceCounterHelper : IDisposable {

        private bool _disposed = false;
        /// <summary>
        /// Only the property reads or writes this flag.
        /// </summary>
        private bool _justCalledValue;
        private PerformanceCounter _counter;

        #region Public Methods

        public virtual bool _justCalled
        {
            get { return _justCalledValue; }
            set { _justCalledValue = value; }
        }

        public virtual PerformanceCounter _performanceCounter
        {
            get { return _counter; }
            set { _counter = value; }
        }

        public PerformanceCounterHelper(string instanceName)
        {
            // Category and counter names select per-process CPU time; instanceName chooses which
            // process instance.
            _performanceCounter = new PerformanceCounter("Process", "% Processor Time", instanceName);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);           
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing) {
            // Later Dispose calls do nothing, so the counter is released at most once.
            if (!this._disposed) {
                if (disposing) {
                    // Goes through the virtual property, so whatever counter is current at this
                    // point is the one disposed.
                    _performanceCounter.Dispose();
                }

                _performanceCounter = null;
                _disposed = true;
            }
        }
        
        #endregion
    }

}
