namespace com.ibm.taltavel.agent.valmenia.itm_core {
    /// <summary>
    /// Marks the factory that a data provider definition builds its parts from.
    /// </summary>
    public interface IDataProviderDefinitionFactory {
    }
}
