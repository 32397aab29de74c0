/*
 * Hands one record's values and its request id to the client interface. Any CpciException is
 * rethrown as an ApplicationException, with the original kept as the cause.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ITMRecordSetter : IITMRecordSetter
    {
        private readonly IClientInterface _clientInterface;

        [Inject]
        public ITMRecordSetter(IClientInterface clientInterface)
        {
            _clientInterface = clientInterface;
        }

        public void set(String[] record, String requestId)
        {
            try
            {
                // The count comes from the array itself. A null record throws
                // NullReferenceException here, and that exception is not converted.
                _clientInterface.setAttributeValues(record, record.Length, requestId);
            }
            catch (CpciException cpciException)
            {
                throw new ApplicationException("Caught a CpciException while trying to set attribute values.", cpciException);
            }
        }
    }
}
