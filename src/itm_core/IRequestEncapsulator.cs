/*
 * Bundles what one request needs in order to be handled: the request, its handler, the run state,
 * a logger and a clock, all as settable properties.
 */
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
  [ImplementedBy(typeof(RequestEncapsulator))]
    public interface IRequestEncapsulator
    {
        IApplicationLogger applicationLogger { get; set; }
        ICpciRequest cpciRequest { get; set; }
        IDataGatheringRunState dataGatheringRunState { get; set; }
        IRequestHandler requestHandler { get; set; }
				IClock clock { get; set; }
		}
}
