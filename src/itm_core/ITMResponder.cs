/*
 * Sends results back to ITM through the client interface: plain errors, collected attribute group
 * data, event data and task return codes. sendData feeds each record through a record setter
 * tagged with the request id, then ends the request with either an error or a data send. Failures
 * in that last step are only logged. The other three methods rethrow CpciException as
 * ApplicationException, which callers such as EventHandlingLoop catch and log.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.itm_core.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ITMResponder : IITMResponder
    {
        private readonly IClientInterface _clientInterface;
        private readonly IITMRecordCreator _itmRecordCreator;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IITMRecordSetter _itmRecordSetter;
        private readonly IAttributeGroupDataRecordSetterProvider _attributeGroupDataRecordSetterProvider;

        [Inject]
        public ITMResponder(IClientInterface clientInterface, IITMRecordCreator itmRecordCreator, IApplicationLogger applicationLogger, IITMRecordSetter itmRecordSetter, IAttributeGroupDataRecordSetterProvider attributeGroupDataRecordSetterProvider)
        {
            _clientInterface = clientInterface;
            _itmRecordCreator = itmRecordCreator;
            _applicationLogger = applicationLogger;
            _itmRecordSetter = itmRecordSetter;
            _attributeGroupDataRecordSetterProvider = attributeGroupDataRecordSetterProvider;
        }

        public void sendError(string requestId, IErrorCode error)
        {
            try
            {
                // The error code's integer value is sent, for example 500 for
                // ITMErrorCode.DataGatheringPaused.
                _clientInterface.sendError(error.value(), requestId);
            }
            catch (CpciException cpciException)
            {
                throw new ApplicationException("Caught a CpciException while sending an error to ITM.", cpciException);
            }
        }

        public void sendData(string requestId, IAttributeGroupData attributeGroupData)
        {
            // A null value means no error. A non-null code later chooses sendError over sendData.
            Integer errorCode = null;
            int size = 0;

            // The setter gets the request id before any record goes through it, so every record is
            // set under this request.
            IAttributeGroupDataRecordSetter recordSetter = _attributeGroupDataRecordSetterProvider.get();
            recordSetter.setRequestId(requestId);

            if (attributeGroupData == null)
            {
                _applicationLogger.debug("The given attribute group data is null. Sending [0] records to ITM.");
                // With no data object, no records are set and ITM receives the
                // NO_ATTRIBUTE_GROUP_DATA_TO_SEND error instead of data.
                errorCode = ClientInterface.NO_ATTRIBUTE_GROUP_DATA_TO_SEND;
            }
            else
            {
                errorCode = attributeGroupData.getErrorCode();
                size = attributeGroupData.getSize();

                _applicationLogger.debug(string.Format("Sending [{0}] records to ITM for request [{1}].", size, requestId));

                // The data object visits its own records with the setter, which passes each one to
                // the client as it is reached.
                attributeGroupData.each(recordSetter);
            }

            // When the data carries an error code, the error is sent instead of the data, even
            // though its records were already set above.
            if (errorCode != null)
            {
                try
                {
                    _clientInterface.sendError((int) errorCode, requestId);
                }
                catch (CpciException cpciException)
                {
                    // This is logged at debug level and not rethrown, so one failed reply does not
                    // stop request handling.
                    _applicationLogger.debug(string.Format("Could not send error for request [{0}]. ({1})", requestId, cpciException.Message));
                }
            }
            else
            {
                try
                {
                    _clientInterface.sendData(requestId);
                }
                catch (CpciException cpciException)
                {
                    _applicationLogger.debug(string.Format("Could not send data for request [{0}]. ({1})", requestId, cpciException.Message));
                }
            }
        }

        /// <summary>
        /// Throws ApplicationException for an event that has no attribute group. A null record is
        /// allowed and becomes an empty array.
        /// </summary>
        public void sendEventData(IEvent @event)
        {
            IAttributeGroup attributeGroup = @event.getAttributeGroup();
            if (attributeGroup == null)
            {
                _applicationLogger.debug("The given attribute record is null. Not sending event data to ITM.");
                throw new ApplicationException("The given attribute record was null, when we didn't expect it to be.");
            }

            string attributeGroupName = attributeGroup.getName();
            IAttributeGroupRecord attributeGroupRecord = @event.getAttributeGroupRecord();

            string[] record = _itmRecordCreator.createITMRecord(attributeGroupRecord);

            try
            {
                // Both branches make the same client call with the group's handle. The subnode key
                // only changes the log message.
                if (@event.isSubnode())
                {
                    _applicationLogger.debug(string.Format("Sending Event Data for group '{0}' (subnode: {1}) to ITM.", attributeGroupName, @event.getSubnodeKey()));
                    _clientInterface.sendEventData(record, record.Length, attributeGroup.getHandle());
                }
                else
                {
                    _applicationLogger.debug(string.Format("Sending Event Data for group '{0}' to ITM.", attributeGroupName));
                    _clientInterface.sendEventData(record, record.Length, attributeGroup.getHandle());
                }
            }
            catch (CpciException cpciException)
            {
                throw new ApplicationException("Caught CpciException while trying to send event data to ITM.", cpciException);
            }
        }

        /// <summary>
        /// The enum is cast to int both for the log message and for the value sent to the client.
        /// </summary>
        public void sendTaskResponse(string requestId, TaskReturnCode returnCode)
        {
            _applicationLogger.debug(string.Format("Sending Task Return Code ({0}) to ITM for request: {1}", (int) returnCode, requestId));
            try
            {
                _clientInterface.sendTaskRC((int) returnCode, requestId);
            }
            catch (CpciException cpciException)
            {
                throw new ApplicationException("Caught a CpciException while trying to send task return code to ITM.", cpciException);
            }
        }

    }
}
