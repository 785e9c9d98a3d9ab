using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace RENBEVIA.Foundation.Shared.Abstractions.Exceptions
{
    /// <summary>
    /// A call named a side that has no meaning for it.
    /// </summary>
    public class InvalidSideException : AppBaseException
    {
        public InvalidSideException(Side side)
            : base($"Invalid side: {side}.")
        {
            Side = side;
        }

        public Side Side { get; }
    }

    /// <summary>
    /// The hearing system cannot do what was asked (no such side, feature or service).
    /// </summary>
    public class OperationNotSupportedException : AppBaseException
    {
        public OperationNotSupportedException(string message)
            : base(message)
        {
        }
    }
}
