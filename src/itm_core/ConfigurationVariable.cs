/*
 * Describes one configuration variable: its name, taken from the IConfiguration type's value(),
 * whether it may be absent, whether it is passed to the environment password filter, and an
 * optional condition under which it applies. Instances are immutable and can be created only
 * through the nested Builder, which starts with both flags false and no condition.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ConfigurationVariable : IConfigurationVariable
    {
        private readonly IConfiguration type;
        private readonly bool optionalFlag;
        private readonly bool filteredFlag;
        private readonly IVariableCondition condition;

        public IConfiguration getType()
        {
            return type;
        }

        public string getName()
        {
            return type.value();
        }

        public bool isOptional()
        {
            return optionalFlag;
        }

        /// <summary>
        /// A variable counts as conditional exactly when a condition object is present, so
        /// withCondition(null) makes it unconditional again.
        /// </summary>
        public bool isConditional()
        {
            return condition != null;
        }

        public IVariableCondition getCondition()
        {
            return condition;
        }

        public bool isFiltered()
        {
            return filteredFlag;
        }

        /// <summary>
        /// Private, so every instance comes from Builder.build, which copies the builder's current
        /// fields.
        /// </summary>
        private ConfigurationVariable(IConfiguration type, bool optionalFlag, bool filteredFlag, IVariableCondition condition)
        {
            this.type = type;
            this.optionalFlag = optionalFlag;
            this.filteredFlag = filteredFlag;
            this.condition = condition;
        }

        ///
        /// <summary>* The class <code>Builder</code> is used to create a version of the class
        /// <code>ConfigurationVariable</code>.  To simplify constructing instances of this class
        /// many of the parameters are set to default values, which can be changed by other methods.
        /// 
        /// <p>
        /// Thus the order in which the methods are called is of no consequence and the methods used
        /// are identified by their name.
        /// </summary>
        ///
        public class Builder
        {
            private readonly IConfiguration type;
            /// <summary>
            /// The flags only ever move from false to true through optional() and filtered();
            /// nothing in Builder resets them.
            /// </summary>
            private bool optionalFlag = false;
            private bool filteredFlag = false;
            private IVariableCondition condition = null;

            public Builder(IConfiguration type)
            {
                this.type = type;
            }

            public ConfigurationVariable build()
            {
                return new ConfigurationVariable(type, optionalFlag, filteredFlag, condition);
            }

            public Builder optional()
            {
                optionalFlag = true;
                return this;
            }

            public Builder filtered()
            {
                filteredFlag = true;
                return this;
            }

            public Builder withCondition(IVariableCondition condition)
            {
                this.condition = condition;
                return this;
            }

            /// <summary>
            /// Wraps the name and value in a VariableCondition. Like the other overload, it
            /// replaces any condition set earlier, so the last call wins.
            /// </summary>
            public Builder withCondition(string variableName, string value)
            {
                condition = new VariableCondition(variableName, value);
                return this;
            }
        }
    }
}
