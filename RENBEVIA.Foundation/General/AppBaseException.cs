using System;

namespace RENBEVIA.Foundation.General
{
    /// <summary>
    /// Base of the errors the foundation reports to the app (device, side and tone errors).
    /// </summary>
    public class AppBaseException : Exception
    {
        public AppBaseException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
