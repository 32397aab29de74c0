/*
 * Describes one command to run: the command text, its arguments, the snap-in to load, how long a
 * result stays valid and whether one or many result objects are expected. Equality and hashing use
 * only Command, Arguments and SnapIn, so two commands that differ only in TimeToLive or ValueType
 * are equal. ToString gives a one-line form of the same three parts.
 */
using System;
using System.Linq;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.commands
{
    public class XenAppCommand
    {
        public virtual string Command { get; set; }

        public virtual string[] Arguments { get; set; }

        public virtual string SnapIn { get; set; }

        public virtual TimeSpan TimeToLive { get; set; }

        public virtual ValueType ValueType { get; set; }

        public bool Equals(XenAppCommand other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // TimeToLive and ValueType are left out of equality on purpose here and in
            // GetHashCode, so the two stay consistent.
            return Equals(other.Command, Command) && (Arguments == null ? other.Arguments == null : other.Arguments != null && Arguments.SequenceEqual(other.Arguments)) && Equals(other.SnapIn, SnapIn);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check means an instance of a subclass is never equal to a plain
            // XenAppCommand.
            if (obj.GetType() != typeof (XenAppCommand)) return false;
            return Equals((XenAppCommand) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var result = (Command != null ? Command.GetHashCode() : 0);
                // Multiplying by 397 before each XOR mixes the fields in order; unchecked lets the
                // product wrap around instead of throwing.
                result = (result*397) ^ (Arguments != null ? Arguments.Aggregate(0, (hash, argument) => (hash*397) ^ (argument != null ? argument.GetHashCode() : 0)) : 0);
                result = (result*397) ^ (SnapIn != null ? SnapIn.GetHashCode() : 0);
                return result;
            }
        }

        public override string ToString()
        {
            var argumentString = "";
            if (Arguments != null)
            {
                argumentString = string.Join(", ", Arguments);
            }
            // For example, Command gwmi, Arguments {"-class X", "h"} and a null SnapIn give "gwmi
            // -class X, h " with a trailing space.
            return $"{Command} {argumentString} {SnapIn}";
        }
    }
}
