/*
 * Identifies an attribute group by its name, its version and an integer handle.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public interface IAttributeGroup 
    {
      string getName();
      int getVersion();
      int getHandle();
    }
}
