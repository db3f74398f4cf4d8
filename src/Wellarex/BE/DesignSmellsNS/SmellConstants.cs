/*
 * Holds the fixed texts for the eighteen design smells: five of abstraction, two of encapsulation,
 * four of modularization and seven of hierarchy, matching the four design lists of
 * AnalyzedProject. Two dictionaries share the same keys, the exact smell names. One gives a
 * definition, and the other a sentence stating why the smell was reported. Each static getter
 * looks a name up and falls back to an empty string, so a misspelt or unknown name yields text
 * rather than an exception.
 */
using System.Collections.Generic;

namespace Wellarex.BE.DesignSmellsNS
{
    /// <summary>
    /// Static lookups only; the class holds no per-instance state.
    /// </summary>
    public class SmellConstants
    {
        /// <summary>
        /// Lookups match keys character for character, case and hyphen included, so
        /// "Cyclically-dependent Modularization" must be written with its hyphen, and "Cyclic
        /// Hierarchy" is a different key. Adding a smell means adding it to both tables, or one
        /// getter returns "" for it.
        /// </summary>
        private static readonly Dictionary<string, string> _definitions = new Dictionary<string, string>
        {
            { "Imperative Abstraction", "An operation is turned into a class: the class offers a single public method and is a procedure rather than an abstraction." },
            { "Multifaceted Abstraction", "A class takes on more than one responsibility, so that its methods share little and it changes for many reasons." },
            { "Unnecessary Abstraction", "A class has no behaviour of its own, such as one that only holds data or constants, and adds a type without adding meaning." },
            { "Unutilized Abstraction", "A class or interface is kept in the design although nothing uses, extends or implements it." },
            { "Duplicate Abstraction", "Two or more types share the same name or the same implementation." },
            { "Deficient Encapsulation", "A member is more accessible than it needs to be, such as a public field, and exposes the internals of its type." },
            { "Unexploited Encapsulation", "Client code checks the concrete types of objects explicitly instead of relying on the variation that their hierarchy already encapsulates." },
            { "Broken Modularization", "Data and the methods that use it are spread over several types, so that one concept lives in more than one place." },
            { "Insufficient Modularization", "A type is too large or too complex and should be decomposed into smaller ones." },
            { "Cyclically-dependent Modularization", "Two or more types depend on each other, directly or indirectly, and form a cycle." },
            { "Hub-like Modularization", "A type has many incoming and outgoing dependencies and becomes a hub that many changes pass through." },
            { "Broken Hierarchy", "A subtype and its supertype do not share an IS-A relationship, so that the subtype cannot stand in for its supertype." },
            { "Cyclic Hierarchy", "A supertype depends on one of its own subtypes." },
            { "Deep Hierarchy", "An inheritance hierarchy is excessively deep." },
            { "Missing Hierarchy", "Code chooses behaviour with conditionals on type codes where a hierarchy could hold the variation." },
            { "Multipath Hierarchy", "A subtype inherits from a supertype through more than one path, directly and indirectly." },
            { "Rebellious Hierarchy", "A subtype rejects methods of its supertype, for example by overriding them with an empty body or a throw." },
            { "Wide Hierarchy", "A supertype has too many direct subtypes, which hints at missing intermediate types." }
        };

        /// <summary>
        /// Keyed by smell name like the definitions, so an item's Cause must hold the smell name to
        /// find its sentence. The example program sets Cause = "Unutilized Abstraction" and gets
        /// the sentence ending in "no other type uses this type: ". Every sentence ends in ": ",
        /// leaving room for the instances to follow.
        /// </summary>
        private static readonly Dictionary<string, string> _causeDescriptions = new Dictionary<string, string>
        {
            { "Imperative Abstraction", "The tool detected this smell because the class has only one public method: " },
            { "Multifaceted Abstraction", "The tool detected this smell because the methods of the class have low cohesion: " },
            { "Unnecessary Abstraction", "The tool detected this smell because the class has no methods of its own: " },
            { "Unutilized Abstraction", "The tool detected this smell because no other type uses this type: " },
            { "Duplicate Abstraction", "The tool detected this smell because the type duplicates the following types: " },
            { "Deficient Encapsulation", "The tool detected this smell because the type exposes the following fields: " },
            { "Unexploited Encapsulation", "The tool detected this smell because the type checks the following types explicitly: " },
            { "Broken Modularization", "The tool detected this smell because the class holds only data that other types use: " },
            { "Insufficient Modularization", "The tool detected this smell because the type exceeds the size or complexity thresholds: " },
            { "Cyclically-dependent Modularization", "The tool detected this smell because the type takes part in a dependency cycle with the following types: " },
            { "Hub-like Modularization", "The tool detected this smell because the type has too many incoming and outgoing dependencies: " },
            { "Broken Hierarchy", "The tool detected this smell because the subtype does not use the members of its supertype: " },
            { "Cyclic Hierarchy", "The tool detected this smell because the supertype refers to the following subtypes: " },
            { "Deep Hierarchy", "The tool detected this smell because the inheritance hierarchy is too deep: " },
            { "Missing Hierarchy", "The tool detected this smell because the type selects behaviour with conditionals on type codes: " },
            { "Multipath Hierarchy", "The tool detected this smell because the type inherits from the following supertypes through more than one path: " },
            { "Rebellious Hierarchy", "The tool detected this smell because the subtype rejects the following inherited methods: " },
            { "Wide Hierarchy", "The tool detected this smell because the supertype has too many direct subtypes: " }
        };

        /// <summary>
        /// Returns the stored definition, or "" when smellName is not a key; a null smellName
        /// throws ArgumentNullException from TryGetValue.
        /// </summary>
        public static string GetSmellDefinition(string smellName)
        {
            return _definitions.TryGetValue(smellName, out string definition) ? definition : "";
        }

        /// <summary>
        /// The cause value is looked up among the eighteen smell names: "Deep Hierarchy" returns
        /// the depth sentence, and any other text returns "".
        /// </summary>
        public static string GetSmellCauseDescription(string cause)
        {
            return _causeDescriptions.TryGetValue(cause, out string description) ? description : "";
        }
    }
}
