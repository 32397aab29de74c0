/*
 * Applies the optional startup delay. When STARTUP_DELAY is set, data gathering is paused and the
 * resume time is set to now plus that many minutes.
 */
using System;
using System.Globalization;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class StartUpDelayer : IStartUpDelayer
    {
        private readonly IDataGatheringRunState _dataGatheringRunState;
        private readonly IConfigurationReader _configurationReader;

        public StartUpDelayer(IDataGatheringRunState dataGatheringRunState, IConfigurationReader configurationReader)
        {
            _dataGatheringRunState = dataGatheringRunState;
            _configurationReader = configurationReader;
        }
        public void setInitialDelay()
        {
            String delayValue = _configurationReader.readOptional(ITMCoreConfiguration.StartUpDelay);

            if(delayValue != null)
            {
                _dataGatheringRunState.setPaused(true);
                // The value is parsed with invariant culture, so "1.5" means 90 seconds from now
                // in local time. A non-numeric value throws FormatException.
                _dataGatheringRunState.setUnPauseAt(DateTime.Now.AddMinutes(double.Parse(delayValue, CultureInfo.InvariantCulture)));
            }
        }
    }
}
