/*
 * Relays progress percentages, action descriptions, errors and info messages to static event
 * subscribers, keeping the current action text and the last error. A report of 100 percent clears
 * the stored action. Events are raised synchronously on the caller's thread with no locking.
 */
namespace ElreTec.Model
{
    public static class ProgressIndicator
    {
        private static string _lastError = "";

        private static string _currentAction = "";

        public delegate void ProgressCallback(int percent);

        public static event ProgressCallback OnProgressCallback;
        
        public delegate void StringCallback(string desc);

        public static event StringCallback OnErrorCallback;
        public static event StringCallback OnDescriptionCallback;
        public static event StringCallback OnInfoCallback;

        public static void DescribeAction(string desc)
        {
            _currentAction = desc;
            if (OnDescriptionCallback != null) { OnDescriptionCallback.Invoke(desc); }
        }

        public static string CurrentAction
        {
            get
            {
                return _currentAction;
            }
        }
            
        public static void HandleProgress(int percent)
        {
            // Only exactly 100 clears CurrentAction; 99 or 101 leave it set. The progress event
            // fires in every case.
            if (percent == 100) { _currentAction = ""; }
            if (OnProgressCallback != null) { OnProgressCallback.Invoke(percent); }
        }

        public static void HandleError(string description)
        {
            _lastError = description;
            if (OnErrorCallback != null) { OnErrorCallback.Invoke(_lastError); }
        }
        public static void HandleInfo(string description)
        {
            if (OnInfoCallback != null) { OnInfoCallback.Invoke(description); }
        }
    }
}
