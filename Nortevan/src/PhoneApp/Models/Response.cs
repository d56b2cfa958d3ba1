/*
 * Data model: one response's message, sender and creation time.
 */
using System;

namespace Nortevan.PhoneApp.Models
{
    public class Response
    {
        public string Message { get; set; }

        public string From { get; set; }

        public DateTime CreateDateTime { get; set; }
    }
}
