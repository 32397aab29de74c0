using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ITMRecordSetter : IITMRecordSetter
    {
        private readonly IClientInterface _klientInterface;

        [Inject]
        public ITMRecordSetter(IClientInterface klientInterface)
        {
            _klientInterface = klientInterface;
        }

        public void set(String[] record, String requestId)
        {
            try
            {
                _klientInterface.setAttributeValues(record, record.Length, requestId);
            }
            catch (CpciException cpciException)
            {
                throw new ApplicationException("Caught a CpciException while trying to set attribute values.", cpciException);
            }
        }
    }
}
