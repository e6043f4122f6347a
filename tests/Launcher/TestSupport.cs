using System.Net;
using System.Runtime.CompilerServices;

namespace SolvaTia.Tests.Launcher;

internal static class TestSupport
{
    // The launcher keeps its state under the user's local application data folder; the tests keep
    // theirs in a folder of their own, so no real session, cache or log is touched.
    [ModuleInitializer]
    internal static void IsolateDataRoot() =>
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("solvatia-tests").FullName);
}

/// <summary>Answers every request with 404 and counts the requests.</summary>
internal sealed class CountingHandler : HttpMessageHandler
{
    internal int Requests { get; private set; }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Requests++;
        return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound));
    }
}
