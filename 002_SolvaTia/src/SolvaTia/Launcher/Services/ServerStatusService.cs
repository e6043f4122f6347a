/*
 * Defines the status shapes a server check reports. ServerStatus carries an overall availability
 * and message, separate login and game availability, and a realm list of RealmStatus entries.
 */
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Launcher.Services;

public sealed record RealmStatus(string Name, ServerAvailability Availability, string StatusText);

internal sealed record ServerStatus(
    ServerAvailability Availability,
    string Message,
    ServerAvailability LoginAvailability,
    ServerAvailability GameAvailability,
    IReadOnlyList<RealmStatus> Realms)
{
    /// <summary>
    /// Short form that copies one availability into all three fields and gives an empty, non-null
    /// realm list.
    /// </summary>
    internal ServerStatus(ServerAvailability availability, string message) : this(
        availability, message, availability, availability, Array.Empty<RealmStatus>())
    { }
}
