/*
 * An attribute group that gathers its data for a subnode key under the given run state.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDataGatherer : IAttributeGroup {
        IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState);
    }
}
