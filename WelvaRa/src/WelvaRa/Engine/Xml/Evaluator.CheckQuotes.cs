using System.Collections.Generic;
using System.Linq;

namespace WelvaRa.Engine.Xml
{
    public partial class Evaluator
    {
        /// <summary>
        /// Joins again, with the ';', the pieces that the split cut inside a single-quoted string.
        /// Example: "SetString('a', 'x" and " y')" become "SetString('a', 'x; y')".
        /// </summary>
        private string[] CheckQuotes(string[] statements)
        {
            var result = new List<string>();
            string current = null;

            foreach (string statement in statements)
            {
                current = current == null ? statement : current + ";" + statement;

                // An odd number of quotes (an escaped \' not counted) means a string is still open,
                // so the next piece belongs to it.
                if (current.Replace("\\'", string.Empty).Count(c => c == '\'') % 2 == 0)
                {
                    result.Add(current);
                    current = null;
                }
            }

            // A quote never closed keeps the rest as one piece, and NCalc reports it.
            if (current != null)
            {
                result.Add(current);
            }

            return result.ToArray();
        }
    }
}
