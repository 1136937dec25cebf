/*
 * Picks a SQL lookup from a provider string: one containing "Oracle" (case-sensitive) gets the
 * Oracle lookup, any other the MS one.
 */
using System;
using System.Linq;

namespace RoboLibrary
{
    public class SQLLookupFactory
    {
        public SQLLookupFactory()
        {
        }

        public static SQLLookup Load(String provider) {
            if (provider.Contains("Oracle"))
            {
                return SQLLookupOracle.getInstance();
            }
            else {
                return SQLLookupMS.getInstance();
            }
        }
    }
}
