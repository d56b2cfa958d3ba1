// Stand-in for the Nortevan API web service (a server that is not in the repo): ASP.NET Core on
// loopback, keeping everything in memory and answering what the phone app calls, with the shared
// ApiModels. Configuration: AndroidAppInsightsInstrumentationKey and
// IOSAppInsightsInstrumentationKey (the settings), Responders (comma-separated names).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Nortevan.ApiWebService.WebService.ApiModels;

namespace Nortevan.ApiWebService
{
    public static class ApiWebService
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var store = new Store(app.Configuration);

            app.MapGet("/v1/settings/r1", () =>
            {
                var android = app.Configuration["AndroidAppInsightsInstrumentationKey"];
                var ios = app.Configuration["IOSAppInsightsInstrumentationKey"];

                return android == null || ios == null
                    ? Results.NotFound()
                    : Results.Ok(new SettingsGetV1ResponseModel { AndroidAppInsightsInstrumentationKey = Guid.Parse(android), IOSAppInsightsInstrumentationKey = Guid.Parse(ios) });
            });

            // Any non-blank name signs in and no provider token is checked, unlike App Service
            // authentication, which takes the provider's access token and validates it.
            app.MapPost("/.auth/login/{provider}", (string provider, LoginRequest login) =>
                string.IsNullOrWhiteSpace(login?.Name) ? Results.BadRequest() : Results.Ok(store.Login(provider, login.Name)));

            app.MapMethods("/.auth/me", new[] { "GET", "POST" }, (HttpContext context) =>
                store.Call(context, account => Results.Ok(new[] { account.Identity() }), needsUser: false));

            app.MapGet("/v1/user/sign-in/r1", (HttpContext context) =>
                store.Call(context, account => Results.Ok(store.SignIn(account)), needsUser: false));

            app.MapGet("/v1/question/r1", (HttpContext context) =>
                store.Call(context, account => Results.Ok(store.Questions(account))));

            app.MapPost("/v1/question/r1", (HttpContext context, QuestionPostV1RequestModel question) =>
                store.Call(context, account => string.IsNullOrWhiteSpace(question?.Content)
                    ? Results.BadRequest()
                    : store.Ask(account, question.Content)));

            app.MapGet("/v1/question/{id:guid}/messages/r1", (HttpContext context, Guid id) =>
                store.Call(context, account => store.Messages(account, id)));

            app.MapPost("/v1/question/{id:guid}/answer/r1", (HttpContext context, Guid id, QuestionPostAnswerV1RequestModel answer) =>
                store.Call(context, account => string.IsNullOrWhiteSpace(answer?.Content)
                    ? Results.BadRequest()
                    : store.Answer(account, id, answer.Content)));

            app.MapPost("/v1/feedback/r1", (HttpContext context, FeedbackPostV1RequestModel feedback) =>
                store.Call(context, account => string.IsNullOrWhiteSpace(feedback?.Comment) && feedback?.Ranking == null
                    ? Results.BadRequest()
                    : store.Feedback(account, feedback)));

            return app;
        }

        public class LoginRequest
        {
            public string Name { get; set; }
        }
    }

    /// <summary>
    /// Everything the service knows, under one lock; counts and flags are worked out per caller.
    /// </summary>
    public class Store
    {
        private readonly object _gate = new object();
        private readonly HashSet<string> _responders;
        private readonly Dictionary<string, Account> _accountsByLogin = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> _accountsByToken = new Dictionary<string, Account>();
        private readonly List<Question> _questions = new List<Question>();
        private readonly List<(Guid userId, FeedbackPostV1RequestModel feedback)> _feedback = new List<(Guid, FeedbackPostV1RequestModel)>();

        public Store(IConfiguration configuration)
        {
            _responders = new HashSet<string>((configuration["Responders"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries), StringComparer.OrdinalIgnoreCase);
        }

        public object Login(string provider, string name)
        {
            lock (_gate)
            {
                var key = provider.ToLowerInvariant() + "|" + name;

                if (!_accountsByLogin.TryGetValue(key, out var account))
                {
                    account = new Account { UserId = "sid:" + Guid.NewGuid().ToString("N"), Provider = provider.ToLowerInvariant(), Name = name };
                    _accountsByLogin[key] = account;
                }

                var token = Guid.NewGuid().ToString("N");
                _accountsByToken[token] = account;

                return new { authenticationToken = token, user = new { userId = account.UserId } };
            }
        }

        /// <summary>
        /// Runs the call for the account whose token the request carries; 401 without one, and
        /// for calls that need it, before the account has signed in to the API.
        /// </summary>
        public IResult Call(HttpContext context, Func<Account, IResult> call, bool needsUser = true)
        {
            lock (_gate)
            {
                if (!_accountsByToken.TryGetValue(context.Request.Headers["X-ZUMO-AUTH"].ToString(), out var account)
                    || (needsUser && account.User == null))
                {
                    return Results.Json(new { message = "You are not signed in." }, statusCode: StatusCodes.Status401Unauthorized);
                }

                return call(account);
            }
        }

        public UserGetV1ResponseModel SignIn(Account account)
        {
            return account.User ??= new UserGetV1ResponseModel
            {
                Id = Guid.NewGuid(),
                Name = account.Name,
                IsResponder = _responders.Contains(account.Name),
                CreatedDatetime = DateTimeOffset.Now
            };
        }

        public List<QuestionGetV1ResponseModel> Questions(Account caller)
        {
            return _questions.Select(q => new QuestionGetV1ResponseModel
            {
                Id = q.Id,
                Content = q.Content,
                OwnerUser = q.Owner,
                CreatedDatetime = q.CreatedDatetime,
                ThreadCount = q.Messages.Select(m => m.User.Id).Distinct().Count(),
                TotalMessageCount = q.Messages.Count,
                TotalUnreadMessageCount = q.Messages.Count(m => m.User.Id != caller.User.Id
                    && (!q.ReadUntil.TryGetValue(caller.User.Id, out var readUntil) || m.CreatedDatetime > readUntil)),
                HasCurrentUserReplied = q.Messages.Any(m => m.User.Id == caller.User.Id),
                HasFakeUserReplied = q.Messages.Any(m => m.User.IsResponder && m.User.Id != caller.User.Id)
            }).ToList();
        }

        public IResult Ask(Account caller, string content)
        {
            _questions.Add(new Question { Id = Guid.NewGuid(), Content = content, Owner = caller.User, CreatedDatetime = DateTimeOffset.Now });
            return Results.NoContent();
        }

        /// <summary>
        /// Reading the messages marks them read for the caller.
        /// </summary>
        public IResult Messages(Account caller, Guid id)
        {
            var question = _questions.FirstOrDefault(q => q.Id == id);

            if (question == null)
            {
                return Results.NotFound();
            }

            question.ReadUntil[caller.User.Id] = DateTimeOffset.Now;

            return Results.Ok(new QuestionGetMessagesV1ResponseModel
            {
                Id = question.Id,
                Content = question.Content,
                CreatedDatetime = question.CreatedDatetime,
                OwnerUser = question.Owner,
                Messages = question.Messages.ToList()
            });
        }

        public IResult Answer(Account caller, Guid id, string content)
        {
            var question = _questions.FirstOrDefault(q => q.Id == id);

            if (question == null)
            {
                return Results.NotFound();
            }

            var message = new MessageGetV1ResponseModel { Id = Guid.NewGuid(), Content = content, CreatedDatetime = DateTimeOffset.Now, User = caller.User };
            question.Messages.Add(message);

            return Results.Ok(message);
        }

        public IResult Feedback(Account caller, FeedbackPostV1RequestModel feedback)
        {
            _feedback.Add((caller.User.Id, feedback));
            return Results.NoContent();
        }

        public class Account
        {
            public string UserId { get; set; }
            public string Provider { get; set; }
            public string Name { get; set; }
            public UserGetV1ResponseModel User { get; set; }

            /// <summary>
            /// The identity as App Service authentication gives it, in its snake_case keys.
            /// </summary>
            public object Identity()
            {
                return new { provider_name = Provider, user_id = UserId, user_claims = new[] { new { typ = "name", val = Name } } };
            }
        }

        private class Question
        {
            public Guid Id { get; set; }
            public string Content { get; set; }
            public UserGetV1ResponseModel Owner { get; set; }
            public DateTimeOffset CreatedDatetime { get; set; }
            public List<MessageGetV1ResponseModel> Messages { get; } = new List<MessageGetV1ResponseModel>();
            public Dictionary<Guid, DateTimeOffset> ReadUntil { get; } = new Dictionary<Guid, DateTimeOffset>();
        }
    }
}
