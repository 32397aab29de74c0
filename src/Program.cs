/*
 * Entry point that passes control directly to ItmCoreMain.Start, with no arguments.
 */
namespace com.ibm.taltavel.agent.valmenia
{
    public class Program
    {
        public static void Main()
        {
            itm_core.ItmCoreMain.Start();
        }
    }
}
