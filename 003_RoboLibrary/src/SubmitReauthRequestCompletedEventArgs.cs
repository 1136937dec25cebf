/*
 * Carries the outcome of an asynchronous reauth request. Result throws through
 * RaiseExceptionIfNecessary on failure or cancellation, and otherwise returns the first element of
 * the results array as a bool.
 */
namespace RoboLibrary
{
    public delegate void SubmitReauthRequestCompletedEventHandler(object sender, SubmitReauthRequestCompletedEventArgs e);

    public class SubmitReauthRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal SubmitReauthRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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
