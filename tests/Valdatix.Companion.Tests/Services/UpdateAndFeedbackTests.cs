using System.Security.Cryptography;
using DRATELIO.Common.AutoUpdateService;
using DRATELIO.Common.FeedbackReportingService;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Services;

public class UpdateAndFeedbackTests
{
    private static (AutomaticUpdateService, AutomaticUpdateDataService, SnackBarMessageQueue) CreateUpdateService(
        ServerStandIn server, string folder, string installedVersion)
    {
        // ApplicationInfo holds process-wide state, and the version set here is what the server's
        // version is compared with.
        ApplicationInfo.Initialize(installedVersion);
        var dataService = new AutomaticUpdateDataService(Store.Configuration, Store.Logger, folder);
        dataService.Data.AutomaticCheckEnabled = true;
        // Clearing the last check time makes a check due. The second test clears it again after
        // CheckNow before calling ExecuteAsync.
        dataService.Data.LastUpdateCheck = null;
        var queue = new SnackBarMessageQueue();
        var client = new AutoUpdateService { BaseAddress = server.Address };
        return (new AutomaticUpdateService(dataService, client, new SnackBarMessageService(queue)), dataService, queue);
    }

    [Fact]
    public async Task ExecuteAsync_NewerInstallerOnServer_KeepsUpdateAnnouncesItAndItDownloadsVerified()
    {
        var folder = Store.NewFolder();
        var installer = Path.Combine(folder, "Setup.exe");
        // 20000 random bytes give an installer whose hash the downloaded copy must match.
        File.WriteAllBytes(installer, RandomNumberGenerator.GetBytes(20000));
        using var server = new ServerStandIn("key", Path.Combine(folder, "analytics.log"), installer, "9.1.0.2");
        var (service, dataService, queue) = CreateUpdateService(server, folder, "1.0.0.0");
        var requested = false;
        service.UpdateInstallationRequested += () => requested = true;

        await service.ExecuteAsync();

        var update = dataService.Data.AvailableUpdate;
        Assert.True(update.UpdateAvailable);
        Assert.Equal(new Version(9, 1, 0, 2), update.Version);
        Assert.Equal(DateTime.Today, dataService.Data.LastUpdateCheck?.Date);
        // A new data service on the same store and folder sees the same version, showing that the
        // found update was saved.
        Assert.Equal(update.Version, new AutomaticUpdateDataService(Store.Configuration, Store.Logger, folder).Data.AvailableUpdate.Version);
        var message = queue.Dequeue();
        Assert.Equal(Strings.UpdateService_UpdateNotification_Header, message.Message);
        // Invoking the notification's action raises UpdateInstallationRequested.
        message.Action!();
        Assert.True(requested);

        // This second client has no BaseAddress and downloads using only the update it is given.
        using var client = new AutoUpdateService();
        var done = new TaskCompletionSource<string>();
        // The completion source turns the event-based download into an awaitable task. An error
        // event faults it, and the 30-second wait bounds a stalled download.
        client.DownloadCompleted += (_, args) => done.TrySetResult(args.Location);
        client.ExceptionOccurred += (_, exception) => done.TrySetException(exception);
        client.DownloadUpdate(update, Path.Combine(folder, "download", "Setup.exe"));
        Assert.True(client.VerifyDownload(update, await done.Task.WaitAsync(TimeSpan.FromSeconds(30))));
    }

    [Fact]
    public async Task CheckNow_InstalledVersionNotOlder_StoresNoUpdate_AndExecuteAsyncAnnouncesNothing()
    {
        var folder = Store.NewFolder();
        var installer = Path.Combine(folder, "Setup.exe");
        File.WriteAllBytes(installer, new byte[] { 1, 2, 3 });
        using var server = new ServerStandIn("key", Path.Combine(folder, "analytics.log"), installer, "2.0.0.0");
        var (service, dataService, queue) = CreateUpdateService(server, folder, "2.0.0.0");

        await service.CheckNow();
        Assert.False(dataService.Data.AvailableUpdate.UpdateAvailable);

        dataService.Data.LastUpdateCheck = null;
        await service.ExecuteAsync();
        // With no update found, ExecuteAsync queues no notification.
        Assert.Empty(queue);
    }

    [Fact]
    public async Task SendAsync_DeliversRatingAndComment_WrongKeyIsRefused()
    {
        var folder = Store.NewFolder();
        var log = Path.Combine(folder, "analytics.log");
        using var server = new ServerStandIn("secret", log);
        using var service = new FeedbackReportingService("secret", "1.0.0", "user-1", "session-1") { BaseAddress = server.Address };

        var (success, exception) = await service.SendAsync(4, "Works well");

        Assert.True(success, exception?.ToString());
        var received = File.ReadAllText(log);
        // The log holds the posted body, in which the rating appears as the string "4".
        Assert.Contains("\"Rating\":\"4\"", received);
        Assert.Contains("Works well", received);
        Assert.Contains("user-1", received);

        // A client with another key is refused: SendAsync returns false with an exception, and its
        // comment never reaches the log.
        using var wrongKey = new FeedbackReportingService("other", "1.0.0", "user-1", "session-1") { BaseAddress = server.Address };
        (success, exception) = await wrongKey.SendAsync(1, "refused");
        Assert.False(success);
        Assert.NotNull(exception);
        Assert.DoesNotContain("refused", File.ReadAllText(log));
    }
}
