/*
 * Carries either a free-text message or an ErrorCode, plus an ErrorMessage for display. The
 * code-based constructors fill ErrorMessage from the code's GetDescription text. The string
 * constructor leaves ErrorCode at its default value. Throw is a shorthand that raises the
 * code-only form.
 */
using RalraTra.Common.Extensions;
using System;

namespace RalraTra.Common
{
    public class AppException : Exception
    {
        public ErrorCode ErrorCode { get; private set; }
        public string? ErrorMessage { get; private set; }

        public AppException(string message, Exception? innerException) : base(message, innerException)
        {
            ErrorMessage = message;
        }

        /// <summary>
        /// The base Message here is the enum name, while the three-argument form uses the
        /// description.
        /// </summary>
        public AppException(ErrorCode errorCode, Exception? innerException) : base(
                errorCode.ToString(), innerException)
        {
            this.ErrorCode = errorCode;
            ErrorMessage = errorCode.GetDescription();

        }

        public AppException(ErrorCode errorCode, string? extendedMessage, Exception? innerException) : base(
                errorCode.GetDescription(), innerException)
        {
            this.ErrorCode = errorCode;
            // TrimEnd drops the joining space when extendedMessage is null or empty.
            ErrorMessage = $"{errorCode.GetDescription()} {extendedMessage}".TrimEnd();

        }

        public static void Throw(ErrorCode errorCode, Exception? innerException) => throw new AppException(errorCode, innerException);
    }
}
