
using System.Security.Cryptography;
using System.Text.Json;
using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdate.Common.Models;
using DRATELIO.Common.AutoUpdate.Common.Utils;
using DRATELIO.Common.AutoUpdateService;
using Xunit;

namespace Valdatix.Companion.Tests.Common;

public class AutoUpdateTests
{
    [Fact]
    public async Task CheckForUpdate_PostsRequestToConfiguredServerAndReadsAnswer()
    {
        UpdateRequest received = null;
        string apiKey = null;
        // The handler captures the ApiKey header and the posted JSON body, then answers with
        // camelCase JSON.
        using var server = new LoopbackServer(context =>
        {
            apiKey = context.Request.Headers["ApiKey"];
            received = JsonSerializer.Deserialize<UpdateRequest>(new StreamReader(context.Request.InputStream).ReadToEnd());
            LoopbackServer.Answer(context, "{\"updateAvailable\":true,\"version\":{\"major\":2,\"minor\":1,\"build\":0,\"revision\":5},\"downloadLink\":\"http://127.0.0.1/setup.exe\",\"sha256Hash\":\"ab\"}");
        });
        // BaseAddress sends the check to the loopback server instead of the configured update
        // server.
        using var service = new AutoUpdateService { BaseAddress = server.Address };

        var result = await service.CheckForUpdateAsync("Companion", new Version(1, 2, 3), Environments.Production);

        Assert.True(result.UpdateAvailable);
        Assert.Equal(new Version(2, 1, 0, 5), result.Version);
        Assert.Equal("1.2.3", received.Version);
        Assert.Equal("Companion", received.ProductName);
        // Only checks that some API key header was sent, not its value.
        Assert.False(string.IsNullOrEmpty(apiKey));
    }

    [Fact]
    public async Task CheckForUpdate_FailedStatus_RaisesExceptionAndAnswersNoUpdate()
    {
        using var server = new LoopbackServer(context => LoopbackServer.Answer(context, "down", 500));
        using var service = new AutoUpdateService { BaseAddress = server.Address };
        Exception raised = null;
        service.ExceptionOccurred += (_, exception) => raised = exception;

        // A 500 answer makes the check report no update instead of throwing; the failure reaches
        // ExceptionOccurred as an UpdateCheckFailedException that carries the body text.
        var result = await service.CheckForUpdateAsync("Companion", new Version(1, 0), Environments.Production);

        Assert.False(result.UpdateAvailable);
        var failure = Assert.IsType<UpdateCheckFailedException>(raised);
        Assert.Contains("down", failure.Message + failure.ToString());
    }

    [Fact]
    public async Task DownloadUpdate_ReportsProgressAndCompletion_AndVerifiesSha256()
    {
        var installer = RandomNumberGenerator.GetBytes(10000);
        using var server = new LoopbackServer(context =>
        {
            // Setting the length tells the service the total, so it can report real percentages;
            // with an unknown total the progress would read 0, as the theory below shows.
            context.Response.ContentLength64 = installer.Length;
            context.Response.OutputStream.Write(installer);
        });
        using var service = new AutoUpdateService();
        // The target folder does not exist yet, so the download has to create it.
        var destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "setup.exe");
        var progress = new List<int>();
        // The task fails on ExceptionOccurred, so a download error surfaces at the await instead
        // of as a 30-second timeout.
        var completed = new TaskCompletionSource<DownloadCompletedEventArgs>();
        service.DownloadProgressChanged += (_, e) => progress.Add(e.ProgressPercentage);
        service.DownloadCompleted += (_, e) => completed.TrySetResult(e);
        service.ExceptionOccurred += (_, e) => completed.TrySetException(e);
        // The expected hash is lower-case hex, the same form that FileUtils.ComputeHash returns.
        var update = new UpdateRequestResult
        {
            DownloadLink = server.Address + "setup.exe",
            Sha256Hash = Convert.ToHexString(SHA256.HashData(installer)).ToLowerInvariant()
        };

        // The call is not awaited; the test waits on the completion and error events instead.
        service.DownloadUpdate(update, destination);
        await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal(100, progress.Last());
        Assert.True(progress.SequenceEqual(progress.Order()));
        Assert.Equal(installer, File.ReadAllBytes(destination));
        Assert.Equal(update.Sha256Hash, FileUtils.ComputeHash(destination));
        Assert.True(service.VerifyDownload(update, destination));
        // Cutting one byte changes the SHA-256, so verifying the same update now fails.
        File.WriteAllBytes(destination, installer.Take(9999).ToArray());
        Assert.False(service.VerifyDownload(update, destination));
    }

    /// <summary>
    /// 50 of 200 bytes gives 25; a total of -1 means unknown and gives 0; a total of 0 counts as
    /// complete and gives 100.
    /// </summary>
    [Theory]
    [InlineData(50, 200, 25)]
    [InlineData(10, -1, 0)]
    [InlineData(0, 0, 100)]
    public void ProgressPercentage_HandlesUnknownAndEmptyLengths(long received, long total, int expected) =>
        Assert.Equal(expected, new DownloadProgressChangedEventArgs(received, total).ProgressPercentage);

    [Fact]
    public void VersionHelper_NumberRoundTripAndShortForm()
    {
        Assert.Equal(100200300004L, VersionHelper.ToNumber("1.2.3.4"));
        Assert.Equal(new Version(1, 2, 3, 4), 100200300004L.ToVersion());
        Assert.Equal(new Version(0, 7, 0, 0), new Version(0, 7).ToNumber().ToVersion());
        Assert.True(VersionHelper.ToNumber("1.10") > VersionHelper.ToNumber("1.9.9.9"));
        Assert.Equal("2", new Version(2, 0, 0, 0).ToShortVersion());
        Assert.Equal("2.0.1", new Version(2, 0, 1).ToShortVersion());
        Assert.Equal("2.0.0", new Version(2, 0, 0, 0).ToShortVersion(3));
    }

    [Fact]
    public async Task GeolocationClient_ReadsCountryFromConfiguredServer_AndEmptyOnFailure()
    {
        string query = null;
        using var server = new LoopbackServer(context =>
        {
            query = context.Request.Url.PathAndQuery;
            if (context.Request.QueryString["ip"] == "127.0.0.2")
                LoopbackServer.Answer(context, "{\"countryRegion\":{\"isoCode\":\"DE\"},\"ipAddress\":\"127.0.0.2\"}");
            else
                LoopbackServer.Answer(context, "", 404);
        });
        using var client = new GeolocationClient("key") { BaseAddress = server.Address };

        Assert.Equal("DE", await client.GetLocation("127.0.0.2"));
        // The subscription key travels as a query parameter on the geolocation path.
        Assert.StartsWith("/geolocation/ip/json?subscription-key=key", query);
        // A failed lookup yields an empty string rather than an exception.
        Assert.Equal(string.Empty, await client.GetLocation("127.0.0.3"));
    }
}
