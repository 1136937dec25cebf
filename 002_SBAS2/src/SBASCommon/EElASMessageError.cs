/*
 * Forwards to EElASError, which stores the code in HResult, leaving the text as given.
 */
using System.Runtime.InteropServices;

namespace SBASCommon
{
    public class EElASMessageError : SBASUtils.EElASError
    {
        public EElASMessageError(string Message, int Code, [Optional, DefaultParameterValue(0)] int Fake) : base(Message, Code, Fake)
        {
        }
    }
}
