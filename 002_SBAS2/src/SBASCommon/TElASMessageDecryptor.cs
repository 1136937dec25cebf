/*
 * Abstract base with no members; TElASSMIMEMessageDecryptor derives from it.
 */
namespace SBASCommon
{
    public abstract class TElASMessageDecryptor
    {
    }
}
