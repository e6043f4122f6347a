using App;

namespace Accounts;

// Services that LauncherServices composes and that no code in this source calls yet: each holds
// what it is given, and their work is not part of this source.

internal sealed class PackageUpdater
{
    private readonly HttpClient _http;
    private readonly IntegrityCacheStore _cache;
    private readonly RotatingFileLogger _logger;

    public PackageUpdater(HttpClient http, IntegrityCacheStore cache, RotatingFileLogger logger)
    {
        _http = http;
        _cache = cache;
        _logger = logger;
    }
}

internal sealed class StatusReporter
{
    private readonly HttpClient _http;
    private readonly RotatingFileLogger _logger;

    public StatusReporter(HttpClient http, RotatingFileLogger logger)
    {
        _http = http;
        _logger = logger;
    }
}

internal sealed class SelfUpdater
{
    private readonly HttpClient _http;
    private readonly RotatingFileLogger _logger;

    public SelfUpdater(HttpClient http, RotatingFileLogger logger)
    {
        _http = http;
        _logger = logger;
    }
}

internal sealed class AccountClient
{
    private readonly HttpClient _http;
    private readonly RotatingFileLogger _logger;
    private readonly SessionStore _sessionStore;

    public AccountClient(HttpClient http, RotatingFileLogger logger, SessionStore sessionStore)
    {
        _http = http;
        _logger = logger;
        _sessionStore = sessionStore;
    }
}
