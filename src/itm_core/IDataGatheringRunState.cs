/*
 * Run state passed to gatherers and request handlers. It holds running and paused flags, and
 * shouldUnPause checks a given time against a time set with setUnPauseAt.
 */
using System;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataGatheringRunState))]
    public interface IDataGatheringRunState {
        bool isNotRunning { get; }
        bool isRunning { get; }
        bool isPaused { get; }
        void setRunning(bool state);
        void setPaused(bool state);
        void setUnPauseAt(DateTime? when);
        bool shouldUnPause(DateTime when);
    }
}
