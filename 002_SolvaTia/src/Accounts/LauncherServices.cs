using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using App;

namespace Accounts
{
    /// <summary>
    /// Holds one instance of each launcher service. Every member is required, so a composition that
    /// leaves any one out fails to compile.
    /// </summary>
    internal sealed class LauncherServices
    {
        internal required RotatingFileLogger Logger { get; init; }
        internal required ConfigurationLoader Configuration { get; init; }
        internal required SettingsStore Settings { get; init; }
        internal required UpdateManifestFetcher Manifest { get; init; }
        internal required UpdateVerifier Verifier { get; init; }
        internal required UpdateService Updater { get; init; }
        internal required PackageUpdater PackageInstaller { get; init; }
        internal required NewsLoader News { get; init; }
        internal required StatusReporter Status { get; init; }
        internal required ProcessLauncher GameLauncher { get; init; }
        internal required BaselineManager IniProtection { get; init; }
        internal required DiagnosticsReporter Diagnostics { get; init; }
        internal required SelfUpdater SelfUpdate { get; init; }
        internal required IntegrityCacheStore IntegrityCache { get; init; }
        internal required AccountClient Account { get; init; }
        internal required ClientProfileStore ClientProfile { get; init; }
        internal required TunnelServer LaunchBridge { get; init; }
        internal required PatchRunner RouteACoordinator { get; init; }

        /// <summary>
        /// One client is shared by all HTTP services so connections are pooled. The five-minute
        /// pooled lifetime makes long sessions re-resolve DNS. The ten-minute overall timeout
        /// leaves room for large update downloads, while connects still give up after fifteen
        /// seconds.
        /// </summary>
        internal static HttpClient CreateHttpClient()
        {
            HttpClient http = new(new SocketsHttpHandler
            {
                AutomaticDecompression = DecompressionMethods.All,
                PooledConnectionLifetime = TimeSpan.FromMinutes(5),
                ConnectTimeout = TimeSpan.FromSeconds(15)
            });
            http.Timeout = TimeSpan.FromMinutes(10);
            http.DefaultRequestHeaders.UserAgent.ParseAdd(LauncherInfo.UserAgent);
            return http;
        }

        /// <summary>
        /// Builds the launcher's object graph. The integrity cache and INI baseline manager are
        /// created once and handed to several consumers, so verifier, updater, installer and game
        /// launcher all see the same state.
        /// </summary>
        internal static LauncherServices CreateServices(RotatingFileLogger logger)
        {
            // Every service taking HTTP gets this same client. Do not dispose it while the
            // services are alive.
            HttpClient http = CreateHttpClient();
            IntegrityCacheStore integrityCache = new(logger, null);
            BaselineManager iniProtection = new(logger, null, null);
            RouteInjectorFactory injectorFactory = new(logger);
            GatewayRouter router = new(logger);
            RouteVerifier routeVerifier = new(logger);
            // The route coordinator is given the router with the fixed default pins rather than
            // the pins from configuration.
            return new LauncherServices
            {
                Logger = logger,
                Configuration = new ConfigurationLoader(logger),
                Settings = new SettingsStore(logger, null),
                Manifest = new UpdateManifestFetcher(http, logger),
                Verifier = new UpdateVerifier(integrityCache, logger),
                Updater = new UpdateService(http, integrityCache, logger),
                PackageInstaller = new PackageUpdater(http, integrityCache, logger),
                News = new NewsLoader(http, logger),
                Status = new StatusReporter(http, logger),
                GameLauncher = new ProcessLauncher(logger, recovery: iniProtection),
                IniProtection = iniProtection,
                Diagnostics = new DiagnosticsReporter(logger),
                SelfUpdate = new SelfUpdater(http, logger),
                IntegrityCache = integrityCache,
                Account = new AccountClient(http, logger, new SessionStore(logger)),
                ClientProfile = new ClientProfileStore(logger),
                LaunchBridge = new TunnelServer(logger),
                RouteACoordinator = new PatchRunner(
                    new VerifyHandler(injectorFactory.Verify),
                    injectorFactory.Injector,
                    (hostname, ct) => router.Resolve(hostname, PatchRunner.DefaultPins, ct),
                    routeVerifier.VerifyRoute,
                    logger)
            };
        }
    }
}
