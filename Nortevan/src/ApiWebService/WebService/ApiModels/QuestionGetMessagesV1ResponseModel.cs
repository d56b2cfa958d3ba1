/*
 * Response shape for a question together with its message thread; the question's owner and each
 * message's author use the same user model.
 */
using System;
using System.Collections.Generic;

namespace Nortevan.ApiWebService.WebService.ApiModels
{
    public class QuestionGetMessagesV1ResponseModel
    {
        public Guid Id { get; set; }
        public string Content { get; set; }
        public DateTimeOffset CreatedDatetime { get; set; }
        public UserGetV1ResponseModel OwnerUser { get; set; }
        public IList<MessageGetV1ResponseModel> Messages { get; set; }
    }
}
