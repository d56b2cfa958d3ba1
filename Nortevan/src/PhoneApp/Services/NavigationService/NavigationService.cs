/*
 * Runs the app's page navigation as a state machine. A table of allowed (state, action, next
 * state) rows decides where each action leads, and a stack of states mirrors the Xamarin.Forms
 * navigation stack. ResetAsync and TransitionAsync resolve a target state. ActivateState then
 * pushes that state, builds its page, and either pushes the page or, when the state has no Back
 * transition, installs a new root NavigationPage. Pops started by the service and pops made
 * outside it both shrink the state stack, and page changes are reported through the app center
 * service's TrackEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.ViewModels;
using Nortevan.PhoneApp.Views;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.Services.NavigationService
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// State that ResetAsync starts at when the user is not authenticated.
        /// </summary>
        private const NavigationState _startStateNotAuthenticated = NavigationState.Authentication;

        private readonly IAuthenticationService _authenticationService;
        private readonly IAppCenterService _appCenterService;
        private readonly ILogger _logger;

        /// <summary>
        /// Top of the state stack, or Any when the stack is empty, so an empty stack matches only
        /// rows whose source is Any.
        /// </summary>
        private NavigationState CurrentState => _stateStack.Count > 0 ? _stateStack.Peek() : NavigationState.Any;
        /// <summary>
        /// True only while TransitionAsync itself pops the platform navigation, so that
        /// NavigationPage_Popped does not pop the state stack a second time.
        /// </summary>
        private bool _isPoppingNavigation;

        /// <summary>
        /// Evaluated against the current top state. It is true for Request, CreateRequest,
        /// IncomingRequests, Feedback and Tutorial, which have Back rows. It is false for
        /// Authentication and Dashboard, which therefore become navigation roots.
        /// </summary>
        public bool CanGoBack => HasTransition(NavigationAction.Back);

        /// <summary>
        /// Allowed moves as (source, action, target), where a source of Any matches whatever the
        /// current state is. Only Back rows share a source and action, such as Request going back
        /// to either Dashboard or IncomingRequests. TryGetTransitionOutcome chooses between these
        /// using the state below the top of the stack.
        /// </summary>
        private readonly IReadOnlyList<(NavigationState prevState, NavigationAction action, NavigationState newState)> _transitions = new List<(NavigationState, NavigationAction, NavigationState)>
        {
            (NavigationState.Any, NavigationAction.AuthenticatedFailed, NavigationState.Authentication),
            (NavigationState.Authentication, NavigationAction.AuthenticationSucceeded, NavigationState.Dashboard),
            (NavigationState.Dashboard, NavigationAction.ViewRequest, NavigationState.Request),
            (NavigationState.Dashboard, NavigationAction.CreateNewRequest, NavigationState.CreateRequest),
            (NavigationState.Dashboard, NavigationAction.ViewIncomingRequests, NavigationState.IncomingRequests),
            (NavigationState.Dashboard, NavigationAction.GiveFeedback, NavigationState.Feedback),
            (NavigationState.Dashboard, NavigationAction.ViewTutorial, NavigationState.Tutorial),
            (NavigationState.Request, NavigationAction.Back, NavigationState.Dashboard),
            (NavigationState.Request, NavigationAction.Back, NavigationState.IncomingRequests),
            (NavigationState.CreateRequest, NavigationAction.CreateRequestSucceeded, NavigationState.Dashboard),
            (NavigationState.CreateRequest, NavigationAction.Back, NavigationState.Dashboard),
            (NavigationState.CreateRequest, NavigationAction.Back, NavigationState.Tutorial),
            (NavigationState.IncomingRequests, NavigationAction.Back, NavigationState.Dashboard),
            (NavigationState.IncomingRequests, NavigationAction.ViewRequest, NavigationState.Request),
            (NavigationState.Feedback, NavigationAction.Back, NavigationState.Dashboard),
            (NavigationState.Feedback, NavigationAction.GiveFeedbackSucceeded, NavigationState.Dashboard),
            (NavigationState.Tutorial, NavigationAction.Back, NavigationState.Dashboard),
            (NavigationState.Tutorial, NavigationAction.CreateNewRequest, NavigationState.CreateRequest)
        };

        /// <summary>
        /// States of the pages on the navigation stack, top first; ActivateState replaces it with a
        /// one-entry stack whenever it starts a new root page.
        /// </summary>
        private Stack<NavigationState> _stateStack = new Stack<NavigationState>();
        /// <summary>
        /// Single-slot gate so that only one ActivateState call at a time changes the state stack
        /// and the page tree.
        /// </summary>
        private readonly SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1, 1);

        public NavigationService()
        {
            _authenticationService = DependencyServiceTools.GetRequired<IAuthenticationService>();
            _appCenterService = DependencyServiceTools.GetRequired<IAppCenterService>();

            var loggerFactory = DependencyServiceTools.GetRequired<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(nameof(NavigationService));
        }

        /// <summary>
        /// Starts navigation from scratch: authenticated users land on the given state with its
        /// parameter, and everyone else lands on the authentication state with no parameter.
        /// </summary>
        public async Task ResetAsync(NavigationState startStateAuthenticated = NavigationState.Dashboard, object parameter = default)
        {
            _logger.LogInformation($"Resetting navigation state.");

            if (_authenticationService.IsAuthenticated())
            {
                _logger.LogInformation($"Authenticated, starting navigation at {startStateAuthenticated}");

                await ActivateState(startStateAuthenticated, parameter);
            }
            else
            {
                _logger.LogInformation($"Not authenticated, starting navigation at {_startStateNotAuthenticated}");

                await ActivateState(_startStateNotAuthenticated);
            }
        }

        /// <summary>
        /// Resolves an action against the table and then either pops one level (for Back) or
        /// activates the target state; an action that cannot be resolved is logged and ignored, not
        /// thrown.
        /// </summary>
        public async Task TransitionAsync(NavigationAction action, object parameter = default)
        {
            if (action == NavigationAction.AuthenticatedFailed) _logger.LogError($"Failed to authenticate. This could mean the backend service is offline.");

            _logger.LogInformation($"Attempting transition from {CurrentState} with action {action}.");

            // Every action except AuthenticatedFailed needs an authenticated user. Otherwise the
            // method calls itself once with AuthenticatedFailed, which passes this check and,
            // through the Any row, activates Authentication as a new root.
            if (!_authenticationService.IsAuthenticated() && action != NavigationAction.AuthenticatedFailed)
            {
                _logger.LogInformation($"Not authenticated, aborting transition.");

                await TransitionAsync(NavigationAction.AuthenticatedFailed);

                return;
            }

            if (TryGetTransitionOutcome(action, out var state))
            {
                _logger.LogInformation($"Transition resolves to state {state}.");

                // Back becomes a real pop only when the main page is a NavigationPage with pages
                // on it. The state stack is popped first, so CurrentState already names the page
                // being revealed. When these conditions fail, the resolved state is activated as a
                // new page instead.
                if (action == NavigationAction.Back && _stateStack.Count > 0 && Application.Current.MainPage is NavigationPage currentPage && currentPage?.Navigation?.NavigationStack?.Count() > 0)
                {
                    _logger.LogInformation($"Popping navigation and state stacks.");

                    _stateStack.Pop();

                    try
                    {
                        // Marks this pop as service-driven so NavigationPage_Popped skips its own
                        // state pop; finally clears the flag even if PopAsync throws.
                        _isPoppingNavigation = true;

                        await currentPage.Navigation.PopAsync();
                    }
                    finally
                    {
                        _isPoppingNavigation = false;
                    }
                }
                else
                {
                    _logger.LogInformation($"Activating new state.");

                    await ActivateState(state.Value, parameter);
                }

                _logger.LogInformation($"State is now {CurrentState}.");
            }
            else
            {
                _logger.LogError($"{action} is not a valid action for state {CurrentState}. Ignoring.");
            }
        }

        /// <summary>
        /// Pushes the state, builds its page and shows it. The push must come first because
        /// InstantiatePage and CanGoBack both read CurrentState. For example, activating Request
        /// from Dashboard pushes Request; CanGoBack is then true, so the RequestPage is pushed onto
        /// the existing NavigationPage.
        /// </summary>
        private async Task ActivateState(NavigationState newState, object parameter = default)
        {
            _logger.LogInformation($"Entering semaphore.");

            Page page;

            using (await _navigationSemaphore.UseWaitAsync())
            {
                _logger.LogInformation($"Entered semaphore.");

                _stateStack.Push(newState);
                page = InstantiatePage(parameter);

                // A back button appears only for states that have a Back transition.
                NavigationPage.SetHasBackButton(page, CanGoBack);

                _logger.LogInformation($"Page is {page.GetType().Name} with parameter {parameter?.GetType().Name ?? "(None)"}. CanGoBack: {CanGoBack}.");

                if (CanGoBack)
                {
                    _logger.LogInformation($"Pushing page onto existing navigation (started from page {Application.Current.MainPage.GetType().Name}.");

                    await Application.Current.MainPage.Navigation.PushAsync(page);
                }
                else
                {
                    _logger.LogInformation($"Creating new navigation.");

                    // CurrentState is the state just pushed, so this drops every earlier state and
                    // keeps only that one, matching the one-page NavigationPage created below.
                    _stateStack = new Stack<NavigationState>(new[] { CurrentState });

                    var newNavigation = new NavigationPage(page);

                    // Only root NavigationPages built here get these handlers, which track pushes
                    // and pops inside them and keep the state stack in step.
                    newNavigation.Popped += NavigationPage_Popped;
                    newNavigation.Pushed += NavigationPage_Pushed;

                    Application.Current.MainPage = newNavigation;

                    // The root page is set directly rather than pushed, so Pushed does not fire
                    // for it; it is tracked here with no previous page.
                    TrackPageChange(default, page);
                }
            }

            _logger.LogInformation($"Exited semaphore.");

            // Runs after the semaphore is released, so a listener that starts another navigation
            // can acquire the semaphore instead of waiting on this call.
            if (page is INavigationServiceListener navigationServiceListener)
            {
                _logger.LogInformation($"Calling {nameof(navigationServiceListener.NavigatedToAsync)}.");

                await navigationServiceListener.NavigatedToAsync(true);
            }

            _logger.LogInformation($"State activation completed.");
        }

        /// <summary>
        /// Sends a Navigation.&lt;page type name&gt; event. The data holds the previous page type
        /// when one is known and, for a RequestPage, the Id of its RequestViewModel, which is null
        /// if the binding context is some other type.
        /// </summary>
        void TrackPageChange(Page prevPage, Page currentPage)
        {
            var data = new Dictionary<string, string>();

            if (prevPage != default)
            {
                data.Add("PrevPage", prevPage.GetType().Name);
            }

            if (currentPage is RequestPage requestPage)
            {
                data.Add("RequestId", (requestPage.BindingContext as RequestViewModel)?.Id.ToString());
            }

            _appCenterService.TrackEvent($"Navigation.{currentPage.GetType().Name}", data);
        }

        /// <summary>
        /// The sender is the NavigationPage, and the previous page is the entry just below the new
        /// one. Example: the stack [Dashboard, IncomingRequests, Request] has a count of 3, and
        /// Skip(1) yields IncomingRequests.
        /// </summary>
        void NavigationPage_Pushed(object sender, NavigationEventArgs e)
        {
            var prevPage = (Page)sender;

            var newPage = e.Page;

            if (prevPage is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count >= 2)
            {
                prevPage = navigationPage.Navigation.NavigationStack.Skip(navigationPage.Navigation.NavigationStack.Count - 2).FirstOrDefault();
            }

            TrackPageChange(prevPage, newPage);
        }

        /// <summary>
        /// Keeps the state stack in step with pops made outside TransitionAsync. It pops one state
        /// only when more than one remains and the current state has a Back transition; in any
        /// other case it throws, because the two stacks would no longer agree.
        /// </summary>
        void NavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            if (!_isPoppingNavigation)
            {
                _logger.LogInformation($"Navigation was popped, but not by navigation service.");

                if (_stateStack.Count > 1 && CanGoBack)
                {
                    _stateStack.Pop();

                    _logger.LogInformation($"Popped state stack, current state is now {CurrentState}.");
                }
                else
                {
                    throw new InvalidOperationException("Navigation was popped but navigation service state stack has nowhere to go back to.");
                }
            }

            // e.Page is the page that was removed, and the sender's current page is the one now
            // shown.
            var prevPage = e.Page;

            Page currentPage = (Page)sender;

            if (currentPage is NavigationPage nav)
            {
                currentPage = nav.CurrentPage;
            }

            TrackPageChange(prevPage, currentPage);
        }

        /// <summary>
        /// Chooses the page type from CurrentState, so this must run after the new state is pushed.
        /// For Request the parameter is unboxed as a Guid, so any other value, including null,
        /// throws.
        /// </summary>
        private Page InstantiatePage(object parameter = default)
        {
            _logger.LogInformation($"Instantiating page for state {CurrentState}.");

            switch (CurrentState)
            {
                case NavigationState.Authentication:
                    return new AuthenticationPage();

                case NavigationState.Dashboard:
                    return new DashboardPage();

                case NavigationState.Request:
                    return new RequestPage((Guid)parameter);

                case NavigationState.CreateRequest:
                    return new CreateRequestPage();

                case NavigationState.IncomingRequests:
                    return new IncomingRequestsPage();

                case NavigationState.Feedback:
                    return new FeedbackPage();

                case NavigationState.Tutorial:
                    return new TutorialPage();

                default:
                    throw new NotImplementedException($"Cannot create page for state {CurrentState}");
            }
        }

        /// <summary>
        /// Collects the targets of rows whose source is the current state or Any and whose action
        /// matches; it succeeds only when exactly one target is left.
        /// </summary>
        private bool TryGetTransitionOutcome(NavigationAction action, out NavigationState? state)
        {
            state = default;

            var possible = _transitions.Where(t => (t.prevState == CurrentState || t.prevState == NavigationState.Any) && t.action == action).Select(t => t.newState);

            if (!possible.Any()) return false;

            // For Back with history, the target must equal the state right below the top. Example:
            // the stack [Request, IncomingRequests, Dashboard] gives the candidates Dashboard and
            // IncomingRequests, and only IncomingRequests matches, so it is chosen.
            if (action == NavigationAction.Back && _stateStack.Count > 1)
            {
                var targetState = _stateStack.Skip(1).First();

                var backTargets = possible.Where(s => s == targetState);

                if (backTargets.Count() == 1)
                {
                    state = backTargets.First();

                    return true;
                }
                else
                {
                    _logger.LogInformation($"Action was Back and state stack has more than 1 entry, but none or too many entries in the state stack matched a valid Back transition. Possible transition count {backTargets.Count()}.");

                    return false;
                }
            }

            // Otherwise, including Back with a one-entry stack, the action must be unambiguous;
            // for example, Back from a lone Request yields two candidates and fails.
            if (possible.Count() == 1)
            {
                state = possible.First();

                return true;
            }

            _logger.LogInformation($"Did not find transition from state {state.ToString()} with action {action.ToString()}. Outcome state count {possible.Count()}.");

            return false;
        }

        /// <summary>
        /// Uses the same matching rule as TryGetTransitionOutcome but only asks whether any
        /// matching row exists.
        /// </summary>
        private bool HasTransition(NavigationAction action)
        {
            return _transitions.Any(t => (t.prevState == CurrentState || t.prevState == NavigationState.Any) && t.action == action);
        }
    }
}
