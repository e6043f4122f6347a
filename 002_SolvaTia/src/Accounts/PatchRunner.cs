using System.Net;
using System.Net.Sockets;
using App;

namespace Accounts;

// Route A, as LauncherServices composes it: one coordinator and the four steps it is handed, all
// of the shape (hostname, cancellation) -> success. Nothing in this source runs the route, so each
// step does only what its name says.

internal sealed class PatchRunner
{
    /// <summary>
    /// The fixed certificate pins of the route's gateway are not in this source.
    /// </summary>
    internal static IReadOnlyList<string> DefaultPins { get; } = [];

    private readonly VerifyHandler _handler;
    private readonly Func<string, CancellationToken, Task<bool>> _injector;
    private readonly Func<string, CancellationToken, Task<bool>> _resolve;
    private readonly Func<string, CancellationToken, Task<bool>> _verifyRoute;
    private readonly RotatingFileLogger _logger;

    public PatchRunner(VerifyHandler handler, Func<string, CancellationToken, Task<bool>> injector, Func<string, CancellationToken, Task<bool>> resolve, Func<string, CancellationToken, Task<bool>> verifyRoute, RotatingFileLogger logger)
    {
        _handler = handler;
        _injector = injector;
        _resolve = resolve;
        _verifyRoute = verifyRoute;
        _logger = logger;
    }
}

internal sealed class VerifyHandler
{
    private readonly Func<string, CancellationToken, Task<bool>> _verify;

    public VerifyHandler(Func<string, CancellationToken, Task<bool>> verify)
    {
        _verify = verify;
    }
}

internal sealed class RouteInjectorFactory(RotatingFileLogger logger)
{
    internal Task<bool> Verify(string hostname, CancellationToken cancellationToken) => Injector(hostname, cancellationToken);

    /// <summary>No route injector ships in this source, so no route is injected.</summary>
    internal Task<bool> Injector(string hostname, CancellationToken cancellationToken)
    {
        logger.LogTrace("route", "no route injector in this build", new { hostname });
        return Task.FromResult(false);
    }
}

internal sealed class GatewayRouter(RotatingFileLogger logger)
{
    /// <summary>A route through the gateway needs a pin to check the gateway against.</summary>
    internal Task<bool> Resolve(string hostname, IReadOnlyList<string> pins, CancellationToken cancellationToken)
    {
        logger.LogTrace("route", "gateway route", new { hostname, pins = pins.Count });
        return Task.FromResult(pins.Count > 0);
    }
}

internal sealed class RouteVerifier(RotatingFileLogger logger)
{
    /// <summary>A route is there when the host name resolves to an address.</summary>
    internal async Task<bool> VerifyRoute(string hostname, CancellationToken cancellationToken)
    {
        try
        {
            IPAddress[] addresses = await Dns.GetHostAddressesAsync(hostname, cancellationToken);
            return addresses.Length > 0;
        }
        catch (SocketException ex)
        {
            logger.LogTrace("route", "host did not resolve", new { hostname, error = ex.SocketErrorCode });
            return false;
        }
    }
}
