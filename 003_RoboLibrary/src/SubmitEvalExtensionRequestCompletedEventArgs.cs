/*
 * Carries the outcome of an asynchronous eval extension request. Result first throws through
 * RaiseExceptionIfNecessary if the call failed or was cancelled, then returns the first element of
 * the results array as a bool.
 */
namespace RoboLibrary
{
    public delegate void SubmitEvalExtensionRequestCompletedEventHandler(object sender, SubmitEvalExtensionRequestCompletedEventArgs e);

    public class SubmitEvalExtensionRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal SubmitEvalExtensionRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
