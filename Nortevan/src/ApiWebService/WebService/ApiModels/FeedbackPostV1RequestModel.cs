/*
 * Request body carrying a feedback comment and an optional numeric ranking.
 */
namespace Nortevan.ApiWebService.WebService.ApiModels
{
	public class FeedbackPostV1RequestModel
	{
		public string Comment { get; set; }
		public int? Ranking { get; set; }
	}
}
