/*
 * Response shape describing a user: id, name, responder flag and creation time.
 */
using System;

namespace Nortevan.ApiWebService.WebService.ApiModels
{
    public class UserGetV1ResponseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsResponder { get; set; }
        public DateTimeOffset CreatedDatetime { get; set; }
    }
}
