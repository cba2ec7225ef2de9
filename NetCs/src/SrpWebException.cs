/*
 * Exception that carries an HTTP status code and, optionally, the raw response bytes from a failed
 * call.
 */
using EagleClr;
using System;
using System.Net;

namespace NetCs
{
    public class SrpWebException : Exception
    {
        public SrpWebException(string message) : base(message)
        { }

        public HttpStatusCode StatusCode { get; set; }

        public byte[] Response { get; set; }
    }
}
