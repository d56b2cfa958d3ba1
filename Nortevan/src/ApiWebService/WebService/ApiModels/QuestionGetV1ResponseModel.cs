/*
 * Summary of one question for list display, holding thread, message and unread counts plus reply
 * flags from which it derives the label text shown for the question.
 */
using System;

namespace Nortevan.ApiWebService.WebService.ApiModels
{
	public class QuestionGetV1ResponseModel
	{
        public Guid Id { get; set; }
		public string Content { get; set; }
		public UserGetV1ResponseModel OwnerUser { get; set; }
		public DateTimeOffset CreatedDatetime { get; set; }
        public int ThreadCount { get; set; }
        public int TotalMessageCount { get; set; }
        public int TotalUnreadMessageCount { get; set; }

        public bool HasCurrentUserReplied { get; set; }
		public bool HasFakeUserReplied { get; set; }

		/// <summary>
		/// Computed from TotalUnreadMessageCount on each read, so it needs no separate setting.
		/// </summary>
		public bool HasUnreadMessages => TotalUnreadMessageCount > 0;

		public string NumberOfRepliesText
		{
			get
			{
				// Only a count of exactly 1 takes the singular; 0 gives "0 replies".
				if (TotalMessageCount == 1)
				{
					return "1 reply";
				}

				return $"{TotalMessageCount} replies";
			}
		}

		public string IncomingRequestsText
		{
			get
			{
				// HasFakeUserReplied takes precedence over HasCurrentUserReplied, so with both set
				// the reply count text is shown; with neither set the prompt is returned.
				if (HasFakeUserReplied)
				{
					return NumberOfRepliesText;
				}

				if (HasCurrentUserReplied)
				{
					return "Replied";
				}

				return "Give suggestion";
			}
		}
	}
}
