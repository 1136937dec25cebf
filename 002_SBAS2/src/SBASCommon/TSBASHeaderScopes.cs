/*
 * Adds ways to build a scope set from one scope, an array of scopes, or an implicit conversion.
 */
namespace SBASCommon
{
    public partial struct TSBASHeaderScopes
    {
        public TSBASHeaderScopes(TSBASHeaderScope aElement)
        {
            // A struct constructor must assign data before it can call the instance method Set.
            data = 0;
            Set((int)aElement);
        }

        public static TSBASHeaderScopes FromElements(TSBASHeaderScope[] aElements)
        {
            TSBASHeaderScopes result = new TSBASHeaderScopes();
            foreach (TSBASHeaderScope element in aElements)
            {
                result.Set((int)element);
            }
            return result;
        }

        public static implicit operator TSBASHeaderScopes(TSBASHeaderScope aElement)
        {
            return new TSBASHeaderScopes(aElement);
        }
    }
}
