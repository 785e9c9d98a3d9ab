using System.Threading.Tasks;
using RENBEVIA.Foundation.TaskExtension;

namespace Component.ADB2CAuthorization.Extension
{
    public static class TaskExtension
    {
        /// <summary>
        /// Lets the task run on without waiting for it; a failure is written to the app's log.
        /// </summary>
        public static void FireAndForgetSafeAsync(this Task task)
        {
            task.AsFireAndForget();
        }
    }
}
