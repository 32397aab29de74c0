/*
 * Wraps the native KxaCpciLib.dll through P/Invoke. Most public methods call one native function,
 * treat any nonzero return as failure, and turn that failure, or any exception from the call such
 * as a library that cannot be loaded, into a CpciException that carries the original text.
 * waitForRequest returns the parsed request together with its native pointer, and the caller
 * passes RequestPointer to freeRequest, since nothing here frees it. Attribute value arrays are
 * marshaled as UTF-16 strings; most other strings use the default ANSI marshaling.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class ClientInterface : IClientInterface {
		// cpciDll return codes.
		private const int CP_OK = 0;
		private const int CP_PORT_NOT_SET = -1;
		private const int CP_SOCKET_OPEN_FAILED = -2;
		private const int CP_STATE_ERROR = -4;
		private const int CP_WRITE_ERROR = -5;
		private const int CP_PARSING_ERROR = -6;
		private const int CP_ATTRIBUTE_GROUP_NOT_REGISTERED = -7;
		private const int CP_HANDLE_NOT_FOUND = -8;
		private const int CP_ID_NOT_FOUND = -9;
		private const int CP_MALLOC_FAILED = -10;

		public const int NO_ATTRIBUTE_GROUP_DATA_TO_SEND = 1003;

		/// <summary>
		/// Must match the native request structure field for field, because waitForRequest copies
		/// it with Marshal.PtrToStructure; the three IntPtr fields are ANSI string pointers that
		/// are converted after the copy, and bool uses the default 4-byte marshaling.
		/// </summary>
		[StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SimpleRequest {
			public int handle;
			public int reqType;
			public bool shuttingDown;
			public IntPtr id;
			public IntPtr action;
			public IntPtr subnode;
		}

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpcidllHello();

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_RegistrationComplete();

		[DllImport ("KxaCpciLib.dll")]
		static extern void cpdll_setPort(int port);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_RegisterAttrGroup(string attrGroup, int version, int handle);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_CloseConnection();

		/// <summary>
		/// Takes the address of a local IntPtr that receives the native request pointer.
		/// </summary>
		[DllImport ("KxaCpciLib.dll")]
		static extern unsafe int cpdll_WaitForRequest(IntPtr* req);

		/// <summary>
		/// CharSet.Unicode marshals each array entry as a UTF-16 string.
		/// </summary>
		[DllImport ("KxaCpciLib.dll", CharSet = CharSet.Unicode)]
		static extern int cpdll_OpenConnectionWithProperties(string[] attrValue, int arrayLen);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_OpenConnection();

		/// <summary>
		/// Unicode applies to requestId here as well as to the value array.
		/// </summary>
		[DllImport ("KxaCpciLib.dll", CharSet = CharSet.Unicode)]
		static extern int cpdll_SetAttributeValues(string[] attrValue, int arrayLen, string requestId);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_SendData(string requestId);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_SendError(int rc, string requestId);

		[DllImport ("KxaCpciLib.dll")]
		static extern unsafe int cpdll_SendEventData(string[] attrValue, int arrayLen, void* handle);

		[DllImport ("KxaCpciLib.dll")]
		static extern unsafe int cp_SendSubnodeEventData(string[] attrValue, int arrayLen, void* handle, string subnode);

		[DllImport ("KxaCpciLib.dll")]
		static extern unsafe int cpdll_SendEventError(int rc, void* handle);

		[DllImport ("KxaCpciLib.dll")]
		static extern unsafe int cpdll_SendSubnodeEventError(int rc, void* handle, string subnode);

		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_SendTaskRC(int rc, string requestId);

		[DllImport ("KxaCpciLib.dll")]
		static extern void cpdll_FreeRequest(IntPtr req);

		[DllImport ("KxaCpciLib.dll", CharSet = CharSet.Unicode)]
		static extern void cpdll_AddSubnodeConfigProperty(string key, string value, string type, string subnodeInstanceId);

		/// <summary>
		/// saveConfig defaults to false in both the import and its wrapper.
		/// </summary>
		[DllImport ("KxaCpciLib.dll")]
		static extern int cpdll_UpdateConfig(bool saveConfig = false);

		public IDictionary getEnvironment() {
			return Environment.GetEnvironmentVariables();
		}

		public void closeConnection() {
			try {
				int rc = cpdll_CloseConnection();
				if (rc != 0) {
					// Any nonzero code fails, and this CpciException is caught by the handler
					// below and wrapped again, so rc -4 yields "Error closing cpci connection:
					// Error closing cpci connection. Non-zero return code rc=-4".
					throw new CpciException("Error closing cpci connection. Non-zero return code rc=" + rc);
				}
			} catch (Exception e) {
				throw new CpciException("Error closing cpci connection: " + e.Message);
			}
		}

		public void openConnection(IDictionary properties) {
			// The array has one slot per key; a pair whose key or value renders as empty leaves
			// its slot null, and the full length is still passed to native code.
			var stringArray = new String[properties.Keys.Count];
			int i = 0;
			foreach (var key in properties.Keys) {
				// Appending "" turns a null key or value into an empty string instead of throwing.
				var lhs = key + "";
				var rhs = properties[key] + "";
				if (!"".Equals(lhs) && !"".Equals(rhs)) {
					// For example, key port with value 1920 becomes port=1920.
					stringArray[i] = String.Format("{0}={1}", lhs, rhs);
				}
				i++;
			}

			try {
				int rc = cpdll_OpenConnectionWithProperties(stringArray, stringArray.Length);
				if (rc != 0) {
					throw new CpciException("Error opening cpci connection. Non-zero return code rc=" + rc);
				}
			} catch (Exception e) {
				throw new CpciException("Error opening cpci connection: " + e.Message);
			}
		}

		public void registerAttrGroup(string groupName, int version, int handle) {
			try {
				int rc = cpdll_RegisterAttrGroup(groupName, version, handle);
				if (rc != 0) {
					throw new CpciException(String.Format("Error registering attribute group: {0}. Non-zero return code rc={1}", groupName, rc));
				}
			} catch (Exception e) {
				throw new CpciException("Error opening cpci connection: " + e.Message);
			}
		}

		public unsafe CpciRequest waitForRequest() {
			IntPtr requestPointer;
			int rc;
			try {
				// Only exceptions from the native call are wrapped here; a nonzero rc is thrown
				// below without the outer message prefix.
				rc = cpdll_WaitForRequest(&requestPointer);
			} catch (Exception e) {
				throw new CpciException("Error waiting for request: " + e.Message);
			}
			if (rc != 0) {
				throw new CpciException("Error waiting for request. Non-zero return code rc=" + rc);
			}

			// Copies the native struct into managed memory; the pointer itself is kept in
			// RequestPointer for freeRequest.
			var simpleRequest = Marshal.PtrToStructure<SimpleRequest>(requestPointer);
			return new CpciRequest {
				handle = simpleRequest.handle,
				type = simpleRequest.reqType,
				shuttingDown = simpleRequest.shuttingDown,
				id = ptrToString(simpleRequest.id),
				action = ptrToString(simpleRequest.action),
				subnode = ptrToString(simpleRequest.subnode),
				RequestPointer = requestPointer
			};
		}

		/// <summary>
		/// valuesLength is forwarded as given rather than taken from values.Length.
		/// </summary>
		public void setAttributeValues(string[] values, int valuesLength, string requestId) {
			try {
				int rc = cpdll_SetAttributeValues(values, valuesLength, requestId);
				if (rc != 0) {
					throw new CpciException("Error setting attribute values. Non-zero return code rc=" + rc);
				}
			} catch (Exception e) {
				throw new CpciException("Error setting attribute values: " + e.Message);
			}
		}

		/// <summary>
		/// errorCode is forwarded as the native rc argument; only the native call's own result
		/// decides whether this method fails.
		/// </summary>
		public void sendError(int errorCode, string requestId) {
			try {
				int rc = cpdll_SendError(errorCode, requestId);
				if (rc != 0) {
					throw new CpciException(String.Format("Error sending error to itm for request={0}. Non-zero return code rc={1}", requestId, rc));
				}
			} catch (Exception e) {
				throw new CpciException(String.Format("Error sending error to itm for request={0} : {1}", requestId, e.Message));
			}
		}

		public void sendData(string requestId) {
			try {
				int rc = cpdll_SendData(requestId);
				if (rc != 0) {
					throw new CpciException(String.Format("Error sending data to itm for request={0}. Non-zero return code rc={1}", requestId, rc));
				}
			} catch (Exception e) {
				throw new CpciException(String.Format("Error sending data to itm for request={0} : {1}", requestId, e.Message));
			}
		}

		public unsafe void sendEventData(string[] attrValue, int length, int handle) {
			try {
				// &handle points at this method's copy of the parameter and is valid only during
				// the native call.
				int rc = cpdll_SendEventData(attrValue, length, &handle);
				if (rc != 0) {
					throw new CpciException(String.Format("Error sending event data return code. Non-zero return code rc={0}", rc));
				}
			} catch (Exception e) {
				throw new CpciException(String.Format("Error sending event data to itm for request : {0}", e.Message));
			}
		}
		public unsafe void sendSubnodeEventData(string[] attrValue, int length, int handle, string subnode) {
			try {
				int rc = cp_SendSubnodeEventData(attrValue, length, &handle, subnode);
				if (rc != 0) {
					throw new CpciException(String.Format("Error sending subnode event data return code. Non-zero return code rc={0}", rc));
				}
			} catch (Exception e) {
				throw new CpciException(String.Format("Error sending subnode event data to itm for request : {0}", e.Message));
			}
		}

		public void sendTaskRC(int taskRC, string requestId) {
			try {
				int rc = cpdll_SendTaskRC(taskRC, requestId);
				if (rc != 0) {
					throw new CpciException("Error sending task return code. Non-zero return code rc=" + rc);
				}
			} catch (Exception e) {
				throw new CpciException("Error sending task return code: " + e.Message);
			}
		}

		public void registrationComplete() {
			try {
				int rc = cpdll_RegistrationComplete();
				if (rc != 0) {
					throw new CpciException("Error completing registration. Non-zero return code rc=" + rc);
				}
			} catch (Exception e) {
				throw new CpciException("Error completing registration: " + e.Message);
			}
		}

		public void freeRequest(IntPtr req) {
			try {
				cpdll_FreeRequest(req);
			} catch (Exception e) {
				throw new CpciException("Error freeing request: " + e.Message);
			}
		}

		public void sendSubnodeProperty(string key, string value, string subnodeType, string subnodeInstanceID) {
			// Unlike the other wrappers, neither this method nor sendUpdateConfiguration checks a
			// return code or wraps exceptions; sendUpdateConfiguration hands the native result
			// back to its caller.
			cpdll_AddSubnodeConfigProperty(key, value, subnodeType, subnodeInstanceID);
		}

		public int sendUpdateConfiguration(bool saveConfig = false) {
			return cpdll_UpdateConfig(saveConfig);
		}

		/// <summary>
		/// rc is the error code to report; this method's own success check uses returnCode.
		/// </summary>
		public unsafe void sendEventError(int rc, int handle) {
			try {
				int returnCode = cpdll_SendEventError(rc, &handle);
				if (returnCode != 0) {
					throw new CpciException("Error sending Event error. Non-zero return code rc=" + returnCode);
				}
			} catch (Exception e) {
				throw new CpciException("Error sending Event error: " + e.Message);
			}
		}

		public unsafe void sendSubNodeEventError(int rc, int handle, string subnode) {
			try {
				int returnCode = cpdll_SendSubnodeEventError(rc, &handle, subnode);
				if (returnCode != 0) {
					throw new CpciException("Error sending subnode event error. Non-zero return code rc=" + returnCode);
				}
			} catch (Exception e) {
				throw new CpciException("Error sending subnode event error: " + e.Message);
			}
		}

		public void setPort(int port) {
			try {
				// cpdll_setPort returns nothing, so only failures of the call itself, such as a
				// library that cannot be loaded, reach the handler.
				cpdll_setPort(port);
			} catch (Exception e) {
				throw new CpciException("Error setting the port: " + e.Message);
			}
		}

		public void cpciDllCheck() {
			try {
				// Only whether the call succeeds matters: a library that cannot be loaded throws
				// DllNotFoundException, which is rewrapped as CpciException.
				cpcidllHello();
			} catch (Exception e) {
				throw new CpciException("Error finding dlls: " + e.Message);
			}
		}

		/// <summary>
		/// Converts a native ANSI string pointer to a managed string.
		/// </summary>
		/// <param name="ptr"></param>
		/// <returns></returns>
		private String ptrToString(IntPtr ptr) {
			// A zero pointer gives null rather than an empty string.
			return Marshal.PtrToStringAnsi(ptr);
		}
	}
}
