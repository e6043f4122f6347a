/*
 * Tests the gateway rules. An endpoint needs a host, port and pin to be complete, and validation
 * names every missing field. Endpoints match ignoring the case of host and pin. Only seamless
 * sign-in resolves a gateway, and then always the built-in one. Only two account error codes
 * demand a new sign-in, and a blank outcome yields no message.
 */
using Accounts;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Tests.Launcher;

public sealed class GatewayRulesTests
{
    /// <summary>
    /// A blank host, a port outside 1..65535 or an empty pin each make the endpoint incomplete.
    /// </summary>
    [Theory]
    [InlineData("gw.example", 443, "ab12", true)]
    [InlineData(" ", 443, "ab12", false)]
    [InlineData("gw.example", 0, "ab12", false)]
    [InlineData("gw.example", 65536, "ab12", false)]
    [InlineData("gw.example", 443, "", false)]
    public void AnEndpointIsCompleteOnlyWithHostPortAndPin(string host, int port, string pin, bool expected)
    {
        Assert.Equal(expected, new LaunchGatewayEndpoint { Host = host, Port = port, CertificatePin = pin }.IsComplete);
    }

    [Fact]
    public void ValidationNamesEveryMissingField()
    {
        new LaunchGatewayEndpoint { Host = "gw.example", Port = 443, CertificatePin = "ab12" }.Validate();

        // The message lists every missing field in order, comma-separated and ending with a full
        // stop, e.g. "missing port, certificatePin.".
        InvalidDataException error = Assert.Throws<InvalidDataException>(() => new LaunchGatewayEndpoint { Host = "gw.example" }.Validate());
        Assert.Contains("missing port, certificatePin.", error.Message);
    }

    [Fact]
    public void EndpointsMatchIgnoringCaseOfHostAndPin()
    {
        LaunchGatewayEndpoint endpoint = new() { Host = "gw.example", Port = 443, CertificatePin = "AB12" };

        // Host and pin are compared ignoring case, the port must be equal, and a null endpoint
        // never matches.
        Assert.True(endpoint.Matches(new LaunchGatewayEndpoint { Host = "GW.EXAMPLE", Port = 443, CertificatePin = "ab12" }));
        Assert.False(endpoint.Matches(new LaunchGatewayEndpoint { Host = "gw.example", Port = 444, CertificatePin = "AB12" }));
        Assert.False(endpoint.Matches(null));
        Assert.Equal("gw.example:443 pinned to AB12", endpoint.ToString());
        // An endpoint without a pin prints a fixed placeholder text, not its host and port.
        Assert.Equal("<no gateway configured>", new LaunchGatewayEndpoint { Host = "gw.example", Port = 443 }.ToString());
    }

    [Fact]
    public void OnlySeamlessSignInUsesAGatewayAndItIsAlwaysTheBuiltInOne()
    {
        LaunchGatewayEndpoint configured = new() { Port = 443 };

        // Without seamless login no gateway is resolved. With it the resolver returns the
        // ProductionEndpoint instance itself and ignores the configured one.
        Assert.Null(LaunchGatewayResolver.ResolveGatewayEndpoint(new LauncherConfiguration { LaunchGateway = configured }));
        Assert.Same(LaunchGatewayResolver.ProductionEndpoint,
            LaunchGatewayResolver.ResolveGatewayEndpoint(new LauncherConfiguration { EnableSeamlessLogin = true, LaunchGateway = configured }));
        // HasLaunchGateway is true for an endpoint that sets only a port, so it does not require
        // IsComplete. A default endpoint or no endpoint gives false.
        Assert.True(LaunchGatewayResolver.HasLaunchGateway(new LauncherConfiguration { LaunchGateway = configured }));
        Assert.False(LaunchGatewayResolver.HasLaunchGateway(new LauncherConfiguration { LaunchGateway = new LaunchGatewayEndpoint() }));
        Assert.False(LaunchGatewayResolver.HasLaunchGateway(new LauncherConfiguration()));
    }

    [Theory]
    [InlineData("session_revoked", true)]
    [InlineData("no_linked_account", true)]
    [InlineData("Session_Revoked", false)]
    [InlineData("rate_limited", false)]
    public void OnlyTheSignInCodesRequireASignIn(string code, bool expected)
    {
        // The codes are compared exactly, so a change in case such as "Session_Revoked" does not
        // demand a sign-in.
        Assert.Equal(expected, new AccountException(code, "message", 30).RequiresSignIn);
    }

    [Fact]
    public void ABlankOutcomeHasNoMessage()
    {
        Assert.Null(LaunchOutcomeMessages.GetOutcomeMessage(null));
        // A whitespace state with an empty reason counts as blank and yields null, just as a null
        // outcome does.
        Assert.Null(LaunchOutcomeMessages.GetOutcomeMessage(new LaunchOutcome { State = " ", Reason = "" }));
    }
}
