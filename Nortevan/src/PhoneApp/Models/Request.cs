/*
 * Data model: a request message with its list of responses.
 */
using System.Collections.Generic;

namespace Nortevan.PhoneApp.Models
{
    public class Request
    {
        public string Message { get; set; }

        public List<Response> Responses { get; set; }
    }
}
