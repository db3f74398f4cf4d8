/*
 * Holds the fixed texts for the seven architecture smells, both keyed by the exact smell name: a
 * definition for each smell and a sentence giving the reason it was reported. The two static
 * getters look a name up and return an empty string when it is absent. Callers therefore get a
 * string back for any non-null name.
 */
using System.Collections.Generic;

namespace Wellarex.BE.ArchSmellsNS
{
    public class ArchSmellConstants
    {
        /// <summary>
        /// Same seven keys as the cause table below.
        /// </summary>
        private static readonly Dictionary<string, string> _definitions = new Dictionary<string, string>
        {
            { "Cyclic Dependency", "Two or more components depend on each other, directly or indirectly, so that none of them can be understood, changed or reused alone." },
            { "Unstable Dependency", "A component depends on components that are less stable than itself, so that their frequent changes ripple into it." },
            { "Ambiguous Interface", "A component offers a single, general entry point that hides what it really does and what its clients may ask of it." },
            { "God Component", "A component is excessively large, in lines of code or in types, and carries too many responsibilities." },
            { "Feature Concentration", "A component realizes more than one architectural concern, so that its parts have little in common." },
            { "Scattered Functionality", "Several components realize the same concern, so that a change to that concern touches all of them." },
            { "Dense Structure", "The components depend on one another so heavily that the dependency graph is dense and hard to change." }
        };

        /// <summary>
        /// Keyed by smell name, not by a separate cause code; every sentence ends in ": ", leaving
        /// room for detail to follow, such as "32000 lines of code" after the God Component text.
        /// </summary>
        private static readonly Dictionary<string, string> _causeDescriptions = new Dictionary<string, string>
        {
            { "Cyclic Dependency", "The tool detected this smell because the namespace takes part in a dependency cycle with the following namespaces: " },
            { "Unstable Dependency", "The tool detected this smell because the namespace depends on the following less stable namespaces: " },
            { "Ambiguous Interface", "The tool detected this smell because the namespace offers only a general entry point: " },
            { "God Component", "The tool detected this smell because the namespace exceeds the size thresholds: " },
            { "Feature Concentration", "The tool detected this smell because the types of the namespace fall into the following unrelated groups: " },
            { "Scattered Functionality", "The tool detected this smell because the concern of the namespace is spread over the following namespaces: " },
            { "Dense Structure", "The tool detected this smell because the dependency graph of the namespaces is too dense: " }
        };

        public static string getSmellDefinition(string smellName)
        {
            // Lookup is ordinal and case-sensitive, so "god component" yields "" and a null name
            // throws ArgumentNullException.
            return _definitions.TryGetValue(smellName, out string definition) ? definition : "";
        }

        public static string getSmellCauseDescription(string cause)
        {
            return _causeDescriptions.TryGetValue(cause, out string description) ? description : "";
        }
    }
}
