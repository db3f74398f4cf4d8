/*
 * Holds a definition for each of the eleven implementation smells, keyed by exact smell name, and
 * returns an empty string for any other name. There is no cause table here, in line with
 * ImplSmellItem carrying a free-text Description instead of a Cause.
 */
using System.Collections.Generic;

namespace Wellarex.BE.ImplSmellsNS
{
    public class ImpSmellConstants
    {
        private static readonly Dictionary<string, string> _definitions = new Dictionary<string, string>
        {
            { "Long Method", "A method is too long, which makes it hard to read, test and change." },
            { "Complex Method", "A method has a high cyclomatic complexity: there are too many paths through it." },
            { "Long Parameter List", "A method takes too many parameters." },
            { "Long Identifier", "An identifier is excessively long." },
            { "Long Statement", "A statement is excessively long." },
            { "Complex Conditional", "A conditional expression combines too many conditions." },
            { "Virtual Method Call from Constructor", "A constructor calls a virtual method, which may run an override before the derived object is initialized." },
            { "Empty Catch Block", "A catch block is empty, so that the exception it catches is silently ignored." },
            { "Magic Number", "A literal number is used where a named constant would state its meaning." },
            { "Duplicate Code", "The same or nearly the same code appears in more than one place." },
            { "Missing Default", "A switch statement has no default case." }
        };

        public static string GetSmellDefinition(string smellName)
        {
            // "Long Method" returns its definition; "long method" or an unlisted name returns "",
            // and null throws ArgumentNullException.
            return _definitions.TryGetValue(smellName, out string definition) ? definition : "";
        }
    }
}
