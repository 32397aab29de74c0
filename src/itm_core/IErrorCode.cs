/*
 * Integer error code, passed to IITMResponder.sendError as IErrorCode.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IErrorCode {
        int value();
    }
}
