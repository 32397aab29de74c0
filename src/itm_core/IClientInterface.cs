/*
 * Contract for the client connection the agent works through. It opens and closes the connection,
 * registers attribute groups and signals registrationComplete, and waits for requests. It answers
 * requests with attribute values, data, errors or task return codes, and pushes events and subnode
 * properties.
 */
using System;
using System.Collections;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IClientInterface {
        IDictionary getEnvironment();
        void closeConnection();
        void openConnection(IDictionary properties);
        void registerAttrGroup(string groupName, int version, int handle);
        CpciRequest waitForRequest();
        /// <summary>
        /// The length is passed separately from the array, so the caller states how many entries of
        /// values to set.
        /// </summary>
        void setAttributeValues(string[] values, int valuesLength, string requestId);
        void sendError(int errorCode, string requestId);
        void sendData(string requestId);
        void sendEventData(string[] attrValue, int length, int handle);
        void sendSubnodeEventData(string[] attrValue, int length, int handle, string subnode);
        void sendTaskRC(int taskRC, string requestId);
        void registrationComplete();
        void freeRequest(IntPtr req);
        void sendSubnodeProperty(string key, string value, string subnodeType, string subnodeInstanceID);
        int sendUpdateConfiguration(bool saveConfig = false);
        void sendEventError(int rc, int handle);
        void sendSubNodeEventError(int rc, int handle, string subnode);
        void setPort(int port);
        void cpciDllCheck();
    }
}
