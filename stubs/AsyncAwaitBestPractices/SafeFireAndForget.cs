// Stand-in for the AsyncAwaitBestPractices package, which is not served here: starting a task
// without awaiting it.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        /// <summary>
        /// Lets the task run on; its exception is traced instead of reaching the caller.
        /// </summary>
        public static async void SafeFireAndForget(this Task task)
        {
            try
            {
                await task;
            }
            catch (Exception exception)
            {
                Trace.TraceError(exception.ToString());
            }
        }
    }
}
