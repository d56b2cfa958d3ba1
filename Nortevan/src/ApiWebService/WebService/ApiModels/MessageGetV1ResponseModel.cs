/*
 * Response shape for one message in a thread: its id, text, creation time and author.
 */
using System;

namespace Nortevan.ApiWebService.WebService.ApiModels
{
    public class MessageGetV1ResponseModel
    {
        public Guid Id { get; set; }
        public string Content { get; set; }
        public DateTimeOffset CreatedDatetime { get; set; }
        public UserGetV1ResponseModel User { get; set; }
    }
}
