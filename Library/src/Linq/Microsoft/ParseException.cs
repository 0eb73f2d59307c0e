using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Library.Utils;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// The exception that is thrown when the parser locates a syntax error in the given dynamic LINQ query string. </summary>
    [Serializable()]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public sealed class ParseException : Exception
    {
        /// <summary>
        /// 0-based index into the query string. It is serialized under the key "position".
        /// </summary>
        int position;

        public ParseException(string message, int position)
            : base(message)
        {
            this.position = position;
        }

        /// <summary>
        /// Reads the "position" key written by GetObjectData. Both methods must use the same name
        /// or deserialization fails.
        /// </summary>
        ParseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.position = info.GetInt32("position");
        }

        /// <summary>
        /// Return the 0-based position in the query where the error occurred.  </summary>
        public int Position
        {
            get
            {
                return position;
            }
        }

        /// <summary>
        /// Set the SerializationInfo object with the parameter name and additional exception information.  </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored after the base data so the serialization constructor can restore Position.
            info.AddValue("position", this.position);
        }

        /// <summary>
        /// Returns the message with the error position.
        /// </summary>
        public override string ToString()
        {
            // Returns only the message and index. Unlike Exception.ToString, it has no type name
            // or stack trace.
            return "{0} (at index {1})".Format(Message, position);
        }
    }
}
