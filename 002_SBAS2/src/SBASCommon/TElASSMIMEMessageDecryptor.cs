/*
 * Wraps the TElMessageDecryptor given at construction as a TElASMessageDecryptor, the type decrypt
 * event handlers receive; Decryptor returns it.
 */
using SBMessages;

namespace SBASCommon
{
    public class TElASSMIMEMessageDecryptor : TElASMessageDecryptor
    {
        public TElASSMIMEMessageDecryptor(TElMessageDecryptor ADecryptor)
        {
            FDecryptor = ADecryptor;
        }

        public TElMessageDecryptor Decryptor { get { return FDecryptor; } }

        protected internal TElMessageDecryptor FDecryptor;
    }
}
