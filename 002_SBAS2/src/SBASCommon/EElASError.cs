/*
 * Exception type whose constructors can carry a numeric code, which goes into HResult.
 */
using System.Runtime.InteropServices;
using SBUtils;

namespace SBASUtils
{
    public class EElASError : ESecureBlackboxError
    {
        public EElASError(string Message) : base(Message)
        {
        }

        public EElASError(string Message, int Code, [Optional, DefaultParameterValue(0)] int Fake) : this(Message, Code, false, Fake)
        {
        }

        /// <summary>
        /// With InsertCodeToErrorMessage true, message "Bad header" and code 5 become "Bad header
        /// (error code 5)"; otherwise the text is unchanged.
        /// </summary>
        public EElASError(string Message, int Code, bool InsertCodeToErrorMessage, [Optional, DefaultParameterValue(0)] int Fake) :
            base(InsertCodeToErrorMessage ? string.Format("{0} (error code {1})", Message, Code) : Message)
        {
            HResult = Code;
        }
    }
}
