using System.Threading.Tasks;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.TaskExtension
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on; a failure is written to the in-app log instead of being lost.
        /// </summary>
        public static void AsFireAndForget(this Task task)
        {
            task.ContinueWith(t => Log.Instance.Write(LogMessageType.Error.ToString(), t.Exception?.ToString()), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
