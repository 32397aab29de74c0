/*
 * A single sleep call that takes an integer duration.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core.utils
{
    public interface ISleeper {
				void sleep(int duration);
    }
}
