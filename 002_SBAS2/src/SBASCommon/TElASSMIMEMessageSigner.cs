/*
 * Wraps the TElSMIMEMessageSigner given at construction as a TElASMessageSigner, the type sign
 * event handlers receive; Signer returns it.
 */
using SBSMIMESignatures;

namespace SBASCommon
{
    public class TElASSMIMEMessageSigner : TElASMessageSigner
    {
        public TElASSMIMEMessageSigner(TElSMIMEMessageSigner ASigner)
        {
            FSigner = ASigner;
        }

        public TElSMIMEMessageSigner Signer { get { return FSigner; } }

        protected internal TElSMIMEMessageSigner FSigner;
    }
}
