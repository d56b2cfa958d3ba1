/*
 * Request body holding the text of a new question to submit.
 */
namespace Nortevan.ApiWebService.WebService.ApiModels
{
    public class QuestionPostV1RequestModel
    {
        public string Content { get; set; }
    }
}
