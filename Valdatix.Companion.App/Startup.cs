/*
 * Sets up the app's dependency injection and request pipeline. ConfigureServices puts the app's
 * data in a folder under the user's application-data directory and passes that path to
 * AddCompanionServices. AddCompanionServices registers long-lived services as singletons and
 * per-circuit services as scoped. Configure maps the Blazor hub with a fallback page and, when
 * Electron is active, opens the desktop window.
 */
using DRATELIO.Common.AutoUpdateService;
using DRATELIO.Common.FeedbackReportingService;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Tracking;
using ElectronNET.API;
using ElectronNET.API.Entities;
using MatBlazor;
using MudBlazor.Services;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Utilities;
using ILogger = DRATELIO.Common.Logging.Interface.ILogger;

namespace Valdatix.Companion.App;

public class Startup
{
    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddRazorPages();
        services.AddServerSideBlazor();
        AddCompanionServices(services, Configuration,
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationInfo.ApplicationName));
    }

    /// <summary>
    /// Registers everything the components inject; the data store, log file and update downloads go into dataDirectory.
    /// </summary>
    public static void AddCompanionServices(IServiceCollection services, IConfiguration configuration, string dataDirectory)
    {
        // Runs before any registration; the factories below read ApplicationInfo.ProductVersion
        // when they are first resolved.
        ApplicationInfo.Initialize(typeof(Startup).Assembly.GetName().Version!.ToString());
        // Credentials are looked up in configuration under Credentials:<name> only when asked for,
        // so a missing one yields null instead of failing here.
        CredentialProvider.Source = name => configuration[$"Credentials:{name}"];
        // Read by the MediaDevices stand-in off Windows: each subfolder is one USB device.
        if (!string.IsNullOrEmpty(configuration["MediaDevicesFolder"]) && Environment.GetEnvironmentVariable("MEDIADEVICES_ROOT") == null)
        {
            // An existing MEDIADEVICES_ROOT takes precedence; otherwise the configured folder is
            // made absolute relative to the current directory.
            Environment.SetEnvironmentVariable("MEDIADEVICES_ROOT", Path.GetFullPath(configuration["MediaDevicesFolder"]!));
        }

        Directory.CreateDirectory(dataDirectory);
        var dataStoreConfiguration = new DataStoreConfiguration(Path.Combine(dataDirectory, "DataStore.pkg"));
        services.AddSingleton(dataStoreConfiguration);
        services.AddSingleton<ILogger>(new FileLogger(Path.Combine(dataDirectory, "Log.txt")));
        services.AddSingleton<GeneralSettingsService>();
        services.AddSingleton<ImportSettingsService>();
        services.AddSingleton<DeviceSettingsService>();
        // This is a factory registration, so the service is built on first resolve with the logger
        // taken from the container.
        services.AddSingleton(sp => new AutomaticUpdateDataService(dataStoreConfiguration, sp.GetRequiredService<ILogger>(),
            Path.Combine(dataDirectory, "Updates")));
        // GetAddress gives null for an empty or missing key, which leaves BaseAddress null.
        services.AddSingleton<IAutoUpdateService>(_ => new AutoUpdateService { BaseAddress = GetAddress(configuration, "UpdateService:Address") });
        // The second argument is a callback, so the usage-statistics setting is read whenever the
        // tracker invokes it, not captured at registration.
        services.AddSingleton(sp => TrackerFactory.CreateTracker(
            new ApplicationInsightsTelemetryCollector(configuration["Tracking:InstrumentationKey"] ?? string.Empty, ApplicationInfo.ProductVersion),
            () => sp.GetRequiredService<GeneralSettingsService>().Settings.AllowsUsageStatistics));
        // The tracker is resolved first so feedback carries the same user and session ids. Without
        // ReportingService:Address, posts go to Constants.Address.
        services.AddSingleton<IFeedbackReportingService>(sp =>
        {
            var tracker = sp.GetRequiredService<ITracker>();
            return new FeedbackReportingService(configuration["ReportingService:ApiKey"], ApplicationInfo.ProductVersion, tracker.UserId, tracker.SessionId)
            {
                BaseAddress = GetAddress(configuration, "ReportingService:Address")
            };
        });
        // The repository keys each subject by its UniqueId.
        services.AddSingleton<ISubjectService>(_ => new SubjectService(new InMemoryRepository<Subject>(subject => subject.UniqueId)));
        services.AddSingleton<SubjectExportService>();
        services.AddSingleton<SubjectTransferService>();
        // The picker is chosen once, on first resolve: the Electron picker under Electron,
        // otherwise the browser picker.
        services.AddSingleton<IFilePickerService>(_ => HybridSupport.IsElectronActive ? new ElectronFilePickerService() : new BrowserFilePickerService());

        // Per circuit: these carry the events the page's components subscribe to.
        services.AddScoped<AppState>();
        services.AddScoped<IDeviceService, DeviceService>();
        services.AddScoped<SnackBarMessageQueue>();
        services.AddScoped<SnackBarMessageService>();
        services.AddScoped<AutomaticUpdateService>();

        services.AddMatBlazor();
        services.AddMudServices();
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        app.UseStaticFiles();
        app.UseRouting();
        app.UseEndpoints(endpoints =>
        {
            // Routes that match no other endpoint render the _Host page, where the Blazor app does
            // its own routing.
            endpoints.MapBlazorHub();
            endpoints.MapFallbackToPage("/_Host");
        });

        // The window is created only when the app runs under Electron; in a plain browser, none is
        // created.
        if (HybridSupport.IsElectronActive)
        {
            CreateElectronWindow();
        }
    }

    /// <summary>
    /// Declared async void, so Configure returns without waiting for the window to open.
    /// </summary>
    private static async void CreateElectronWindow()
    {
        // The window is created hidden and shown on ready-to-show, so it does not appear before
        // its first content is painted.
        var window = await Electron.WindowManager.CreateWindowAsync(new BrowserWindowOptions { Width = 1280, Height = 900, Show = false });
        window.OnReadyToShow += () => window.Show();
        window.SetTitle(ApplicationInfo.ApplicationName);
    }

    /// <summary>
    /// Returns null for an empty or missing key; a value that is not an absolute URI makes new Uri
    /// throw.
    /// </summary>
    private static Uri? GetAddress(IConfiguration configuration, string key) =>
        string.IsNullOrEmpty(configuration[key]) ? null : new Uri(configuration[key]!);
}
