// Stand-in for SecureBlackbox unit SBUtils: the component base class and end-of-line markers.
namespace SBUtils
{
    public class TSBComponentBase
    {
    }

    public enum TSBEOLMarker
    {
        eolCRLF,
        eolCR,
        eolLF,
        eolNone
    }
}
