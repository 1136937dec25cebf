// Stands in for System.ServiceProcess.TimeoutException of the .NET Framework.
namespace System.ServiceProcess
{
    public class TimeoutException : SystemException
    {
        /// <summary>
        /// This stub has no serialization constructor, unlike the .NET Framework class.
        /// </summary>
        public TimeoutException()
        {
        }

        public TimeoutException(string message)
            : base(message)
        {
        }

        public TimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
