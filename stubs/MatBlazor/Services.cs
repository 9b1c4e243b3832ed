// Stand-in for MatBlazor, written from the project's callers.
using Microsoft.Extensions.DependencyInjection;

namespace MatBlazor
{
    public interface IMatDialogService
    {
        Task AlertAsync(string message);

        /// <summary>Shows the question with one button per choice and returns the clicked choice.</summary>
        Task<TResult> AskAsync<TResult>(string question, TResult[] choices);
    }

    public interface IMatToaster
    {
        /// <summary>
        /// Returns nothing in this stub, whereas MatBlazor's Add returns the toast it created and
        /// also takes a title, an icon and options.
        /// </summary>
        void Add(string message, MatToastType type = MatToastType.Info);
    }

    /// <summary>A question or alert waiting in the page (shown by MatPortalHost) for the user's click.</summary>
    public class MatDialogRequest
    {
        private readonly TaskCompletionSource<object> m_answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public MatDialogRequest(string message, object[] choices)
        {
            Message = message;
            Choices = choices;
        }

        public string Message { get; }

        public object[] Choices { get; }

        public Task<object> Answer => m_answer.Task;

        public void Choose(object choice) => m_answer.TrySetResult(choice);
    }

    public class MatToast
    {
        public MatToast(string message, MatToastType type)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; }

        public MatToastType Type { get; }
    }

    public class MatDialogService : IMatDialogService
    {
        private readonly List<MatDialogRequest> m_requests = new();

        public event Action Changed;

        public IReadOnlyList<MatDialogRequest> Requests
        {
            get { lock (m_requests) { return m_requests.ToArray(); } }
        }

        public Task AlertAsync(string message) => Show(new MatDialogRequest(message, new object[] { "OK" }));

        public async Task<TResult> AskAsync<TResult>(string question, TResult[] choices) =>
            (TResult)await Show(new MatDialogRequest(question, choices.Cast<object>().ToArray()));

        private async Task<object> Show(MatDialogRequest request)
        {
            lock (m_requests) { m_requests.Add(request); }
            Changed?.Invoke();
            object answer = await request.Answer;
            lock (m_requests) { m_requests.Remove(request); }
            Changed?.Invoke();
            return answer;
        }
    }

    public class MatToaster : IMatToaster
    {
        private readonly List<MatToast> m_toasts = new();

        public event Action Changed;

        public IReadOnlyList<MatToast> Toasts
        {
            get { lock (m_toasts) { return m_toasts.ToArray(); } }
        }

        public void Add(string message, MatToastType type = MatToastType.Info)
        {
            var toast = new MatToast(message, type);
            lock (m_toasts) { m_toasts.Add(toast); }
            Changed?.Invoke();
            // Each toast is dropped after a fixed five seconds; MatBlazor takes the visible time
            // from its toast options instead.
            _ = Task.Delay(TimeSpan.FromSeconds(5)).ContinueWith(_ => Remove(toast));
        }

        public void Remove(MatToast toast)
        {
            bool removed;
            lock (m_toasts) { removed = m_toasts.Remove(toast); }
            if (removed)
            {
                Changed?.Invoke();
            }
        }
    }

    public static class MatBlazorServiceCollectionExtensions
    {
        /// <summary>One dialog service and toaster per circuit; MatPortalHost shows what they hold.</summary>
        public static IServiceCollection AddMatBlazor(this IServiceCollection services)
        {
            services.AddScoped<MatDialogService>();
            services.AddScoped<IMatDialogService>(sp => sp.GetRequiredService<MatDialogService>());
            services.AddScoped<MatToaster>();
            services.AddScoped<IMatToaster>(sp => sp.GetRequiredService<MatToaster>());
            return services;
        }
    }
}
