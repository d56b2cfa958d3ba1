/*
 * Request body holding the text of an answer posted to a question.
 */
namespace Nortevan.ApiWebService.WebService.ApiModels
{
	public class QuestionPostAnswerV1RequestModel
	{
		public string Content { get; set; }
	}
}
