/*
 * AS2 message error that hands message, code and the optional Fake value straight to
 * EElASMessageError.
 */
using System.Runtime.InteropServices;
using SBASCommon;

namespace SBAS2
{
    public class EElAS2MessageError : EElASMessageError
    {
        public EElAS2MessageError(string Message, int Code, [Optional, DefaultParameterValue(0)] int Fake) : base(Message, Code, Fake)
        {
        }
    }
}
