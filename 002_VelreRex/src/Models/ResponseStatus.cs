/*
 * ResponseStatus carries a response's status text, numeric code, URL and message.
 * ResponseStatusGen<T> has the same four fields plus GenProp, which carries a typed payload.
 */
using System;

namespace Models
{
    public class ResponseStatus
    {
        public String Status { get; set; }
        public Int32 Code { get; set; }
        public String Url { get; set; }
        public String Message { get; set; }
    }

    public class ResponseStatusGen<T>
    {
        public String Status { get; set; }
        public Int32 Code { get; set; }
        public String Url { get; set; }
        public String Message { get; set; }
        public T GenProp { get; set; }
    }
}
