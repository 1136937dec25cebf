/*
 * Abstract base with no members; TElASSMIMEMessageSigner derives from it.
 */
namespace SBASCommon
{
    public abstract class TElASMessageSigner
    {
    }
}
