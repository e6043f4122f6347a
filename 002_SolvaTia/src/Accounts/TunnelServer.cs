/*
 * Relays traffic between a game client connecting on a loopback port and a remote gateway.
 * TryListen or Reopen must bind the listener first. StartTunnel then cancels any earlier session
 * and runs RelaySessionAsync on a background task. That session accepts one connection and uses
 * PortOwnerFinder to check that it comes from the expected process id. It then connects to the
 * gateway, over pinned TLS when a pin is given, performs the signed handshake in HandshakeAsync,
 * and copies bytes both ways with PumpAsync. Meanwhile AcceptLoopAsync takes later connections and
 * passes those from the same process to RelayOnceAsync as plain forwards to the login server,
 * using the per-session fields that StartTunnel replaces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using App;
using StringTable = Resources.StringTable;

namespace Accounts;

/// <summary>
/// Loopback listener that accepts the game client, checks that the connection comes from the
/// expected client process, connects to the gateway, completes a signed handshake and then relays
/// bytes in both directions. Connections from the client process can also be forwarded directly to
/// a supplied login server.
/// </summary>
internal sealed class TunnelServer : IDisposable
    {
        private readonly RotatingFileLogger _logger;
        internal const int DefaultPort = 2106;
        /// <summary>Bound to loopback only.</summary>
        private TcpListener? _listener;
        /// <summary>
        /// Cancelled and replaced by each StartTunnel; its token stops the accept loop, relays and
        /// pumps of the session it belongs to, and Dispose cancels it as well.
        /// </summary>
        private CancellationTokenSource? _cts;

        /// <summary>Signer used for the gateway handshake of the current session.</summary>
        private EcdsaSigner? _signer;
        /// <summary>
        /// Holds the running session started by StartTunnel; failures inside that session are
        /// caught and logged there rather than surfaced through this task.
        /// </summary>
        private Task? _tunnelTask;

        /// <summary>Short correlation id of the current session, used in log entries.</summary>
        private string _sessionId;

        /// <summary>Name and process id of the program that held the port when the bind failed.</summary>
        internal (string Name, int? Pid)? LastPortOwner { get; private set; }

        internal const string AppName = "WelriVex";

        /// <summary>Raised when a session ends before the gateway handshake succeeded.</summary>
        internal event Action? TunnelFailedBeforeEstablished;

        /// <summary>Process id of the game client that is allowed to use the tunnel.</summary>
        private int _expectedClientPid;

        /// <summary>Login server address for direct forwarding; null disables it.</summary>
        private string? _loginServerAddress;

        /// <summary>Port for <see cref="_loginServerAddress"/>.</summary>
        private int _transportPort;

        /// <summary>
        /// Until StartTunnel runs, the login server port stays at DefaultPort and no login server
        /// address is set, so the accept loop would forward nothing.
        /// </summary>
        public TunnelServer(RotatingFileLogger logger)
        {
            _logger = logger;
            _sessionId = string.Empty;
            _transportPort = DefaultPort;
        }

        /// <summary>
        /// Reduces a launch id to a short lower-case prefix of its SHA-256 hash, so log entries can
        /// be correlated across launches without containing the id itself; blank input returns a
        /// table string instead of a hash.
        /// </summary>
        internal static string HashLaunchId(string launchId)
        {
            if (!string.IsNullOrWhiteSpace(launchId))
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(launchId));
                // The 32-byte hash becomes 64 hex characters, of which only the first 12 (six
                // bytes) are kept.
                return Convert.ToHexString(hash)[..12].ToLowerInvariant();
            }
            return StringTable.Resource284();
        }

        /// <summary>
        /// Keeps at most the first 8 characters of the trimmed pin for logging, e.g. a 20-character
        /// pin logs as its first 8 while a 5-character pin logs whole; null or blank pins map to a
        /// table string.
        /// </summary>
        internal static string TruncatePin(string? pin) => string.IsNullOrWhiteSpace(pin) ? StringTable.Resource285() : pin.Trim()[..Math.Min(8, pin.Trim().Length)];

        /// <summary>
        /// True from a successful TryListen until CloseListener or Dispose clears the field;
        /// StartTunnel throws while this is false.
        /// </summary>
        internal bool IsListening => _listener is not null;

        /// <summary>
        /// Always rebinds on DefaultPort, whatever port an earlier TryListen used, and returns
        /// TryListen's result, so LastPortOwner describes the occupier after a false return.
        /// </summary>
        internal bool Reopen()
        {
            if (_listener is not null)
            {
                _logger.Log(StringTable.Resource286(), StringTable.Resource287(), new { session = _sessionId });
                CloseListener();
            }
            return TryListen(DefaultPort);
        }

        internal bool TryListen(int port)
        {
            try
            {
                // Binding to IPAddress.Loopback keeps the port unreachable from other machines.
                TcpListener listener = new(IPAddress.Loopback, port);
                // Address reuse stays disabled, so a port already held by another socket makes
                // Start throw and the catch below can report who holds it.
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                // A backlog of one fits a session that serves one client connection before its
                // accept loop starts.
                listener.Start(backlog: 1);
                // The field is assigned only after Start succeeded, so a failed bind leaves
                // IsListening false.
                _listener = listener;
                return true;
            }
            catch (SocketException ex)
            {
                // Name the program that holds the port so the UI can show it.
                int? ownerPid = PortOwnerFinder.FindOwningPid(port);
                // This default name stays when no owning pid is found; a found pid whose process
                // lookup throws, for example because it has already exited, gets another table
                // string instead.
                string ownerName = StringTable.Resource288();
                if (ownerPid is { } pid)
                {
                    try
                    { using Process proc = Process.GetProcessById(pid); ownerName = proc.ProcessName; }
                    catch { ownerName = StringTable.Resource289(); }
                }
                // LastPortOwner is only written on a failed bind and is not cleared by a later
                // success.
                LastPortOwner = (ownerName, ownerPid);
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource290(), new { port, error = ex.SocketErrorCode, ownerPid, ownerName });
                return false;
            }
        }

        /// <summary>Checks that the gateway can be reached and, when a pin is given, that its certificate matches.</summary>
        internal async Task<bool> ConnectToServerAsync(string host, int port, string? pin, int timeoutMs, CancellationToken cancellationToken)
        {
            // The linked source lets either the caller's token or the timeout cancel the probe,
            // and timeoutMs covers both the TCP connect and the TLS handshake.
            try
            {
                using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                timeout.CancelAfter(timeoutMs);
                using TcpClient client = new();
                await client.ConnectAsync(host, port, timeout.Token);
                // Without a pin the probe succeeds once TCP connects; no TLS is attempted.
                if (string.IsNullOrWhiteSpace(pin)) { return true; }
                (SslStream stream, X509Certificate2 certificate) = await TlsPinnedConnector.ConnectTlsAsync(client, host, pin, _logger, timeout.Token);
                // The TLS stream and certificate only serve to prove the pin matches, so they are
                // released at once; the TcpClient is disposed by its using declaration.
                await stream.DisposeAsync();
                certificate.Dispose();
                return true;
            }
            catch (CertificatePinMismatchException)
            {
                // A pin mismatch returns false without a trace entry here, while every other
                // failure, including a timeout, logs its message first.
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource870(), new MessageLogValue<string>(ex.Message));
                return false;
            }
        }

        /// <param name="launchId">Launch identifier sent in the signed handshake.</param>
        /// <param name="pin">Certificate pin of the gateway; empty for a plain TCP connection.</param>
        /// <param name="clientPid">Process id of the game client that may connect.</param>
        /// <param name="loginServerAddress">Login server for direct forwarding; null disables it.</param>
        /// <param name="transportPort">Port of the login server.</param>
        internal void StartTunnel(string launchId, EcdsaSigner signer, string host, int port, string pin, int clientPid, int timeoutMs,
            string? loginServerAddress = null, int transportPort = DefaultPort)
        {
            // StartTunnel needs a bound listener, so TryListen or Reopen must succeed before it is
            // called.
            if (_listener is null) { throw new InvalidOperationException(StringTable.Resource291()); }
            // The signer is kept for HandshakeAsync, and Dispose disposes whichever signer is
            // stored at that time.
            _signer = signer;
            // The last session is cancelled, so its accept loop and relay stop and only the new
            // session takes connections.
            _cts?.Cancel();
            _cts = new CancellationTokenSource();
            _sessionId = Guid.NewGuid().ToString(StringTable.Resource292()).Substring(0, 8);
            _expectedClientPid = clientPid;
            _loginServerAddress = loginServerAddress;
            _transportPort = transportPort;
            _logger.Log(StringTable.Resource286(), StringTable.Resource293(), new
            {
                session = _sessionId,
                target = host + StringTable.Resource21() + port.ToString(),
                pin = TruncatePin(pin),
                launch = HashLaunchId(launchId),
                clientPid
            });
            // The session runs on a thread-pool task, so StartTunnel returns at once; the raw
            // launch id and pin go to the session, while only their hashed or truncated forms are
            // logged.
            _tunnelTask = Task.Run(() => RelaySessionAsync(launchId, host, port, pin, clientPid, timeoutMs, _cts!.Token));
        }

        /// <summary>
        /// Every path ends in the finally, which disposes the sockets and logs the outcome label
        /// with the elapsed time. When the handshake never succeeded, it also closes the listener
        /// and raises TunnelFailedBeforeEstablished.
        /// </summary>
        private async Task RelaySessionAsync(string launchId, string host, int port, string pin, int clientPid, int timeoutMs, CancellationToken cancellationToken)
        {
            TcpClient? inbound = null;
            TcpClient? outbound = null;
            SslStream? tls = null;
            Stopwatch stopwatch = Stopwatch.StartNew();
            string outcome = StringTable.Resource288();
            // Set once this session's gateway handshake has succeeded.
            bool established = false;
            try
            {
                // Only the session token bounds this wait, so no timeout applies before the client
                // connects; a cancelled session leaves through the OperationCanceledException
                // catch.
                inbound = await _listener!.AcceptTcpClientAsync(cancellationToken);
                _logger.Log(StringTable.Resource286(), StringTable.Resource871(), new
                {
                    session = _sessionId,
                    remotePort = (inbound.Client.RemoteEndPoint as IPEndPoint)?.Port,
                    elapsedMs = stopwatch.ElapsedMilliseconds
                });

                // Keep accepting further connections while this session runs.
                _ = Task.Run(() => AcceptLoopAsync(cancellationToken), cancellationToken);

                // A rejected caller is dropped before any gateway connection is opened, and the
                // finally then closes the listener.
                if (!VerifyClient(inbound, clientPid))
                {
                    outcome = StringTable.Resource872();
                    _logger.LogTrace(StringTable.Resource286(), StringTable.Resource873(), new { session = _sessionId, expectedPid = clientPid });
                    return;
                }

                outbound = new TcpClient();
                // The TCP connect is bounded only by the session token; timeoutMs starts counting
                // afterwards and covers TLS and the handshake.
                await outbound.ConnectAsync(host, port, cancellationToken);
                using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                timeout.CancelAfter(timeoutMs);

                X509Certificate2? certificate = null;
                if (!string.IsNullOrWhiteSpace(pin))
                {
                    (tls, certificate) = await TlsPinnedConnector.ConnectTlsAsync(outbound, host, pin, _logger, timeout.Token);
                }

                // With a pin, the handshake and relay run over TLS; otherwise they use the raw
                // NetworkStream of the gateway socket.
                Stream serverStream = (Stream?)tls ?? outbound.GetStream();
                if (!await HandshakeAsync(serverStream, launchId, outbound, certificate, timeout.Token))
                {
                    outcome = StringTable.Resource874();
                    _logger.LogTrace(StringTable.Resource286(), StringTable.Resource875(), new { session = _sessionId });
                    return;
                }

                // From here on, the end of the session no longer closes the listener or raises
                // TunnelFailedBeforeEstablished.
                established = true;
                _logger.Log(StringTable.Resource286(), StringTable.Resource876(), new
                {
                    session = _sessionId,
                    elapsedMs = stopwatch.ElapsedMilliseconds,
                    protocol = tls?.SslProtocol.ToString() ?? StringTable.Resource285(),
                    pin = TruncatePin(pin)
                });

                /* Relay bytes in both directions until either side closes. */
                NetworkStream clientStream = inbound.GetStream();
                // Both pumps use the session token rather than the timeout, so an established
                // relay has no time limit.
                Task fromClient = PumpAsync(clientStream, serverStream, cancellationToken);
                Task fromServer = PumpAsync(serverStream, clientStream, cancellationToken);
                // WhenAny returns when the first direction ends. The other pump keeps running
                // until the finally disposes the streams, and the IOException or
                // ObjectDisposedException it then hits is swallowed by PumpAsync.
                Task finished = await Task.WhenAny(fromClient, fromServer);

                // The label records which side closed first.
                outcome = ReferenceEquals(finished, fromClient) ? StringTable.Resource878() : StringTable.Resource877();
            }
            catch (CertificatePinMismatchException)
            {
                outcome = StringTable.Resource879();
            }
            catch (OperationCanceledException)
            {
                // Session cancellation and the handshake timeout both arrive here, since the
                // timeout token is linked to the session token.
                outcome = StringTable.Resource880();
            }
            catch (Exception ex)
            {
                outcome = StringTable.Resource881();
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource882(), new { session = _sessionId, type = ex.GetType().Name, message = ex.Message });
            }
            finally
            {
                // After a failed session the caller must call TryListen or Reopen before the next
                // StartTunnel; an established session keeps the listener open for its accept loop.
                if (!established) { CloseListener(); }
                if (tls is not null) { await tls.DisposeAsync(); }
                inbound?.Dispose();
                outbound?.Dispose();

                _logger.Log(StringTable.Resource286(), StringTable.Resource883(), new { session = _sessionId, outcome, established, elapsedMs = stopwatch.ElapsedMilliseconds });
                // Raised last, after the sockets are closed and the listener stopped, so a handler
                // can rebind with Reopen.
                if (!established) { TunnelFailedBeforeEstablished?.Invoke(); }
            }
        }

        /// <summary>
        /// Writes the BuildSignedRecord output carrying the launch id and public key, then reads
        /// the gateway's reply as a challenge. It signs the challenge combined with a binding
        /// value, sends the signature length-framed, and returns the flag read back. The binding
        /// ties the signature to this connection's certificate, or to its endpoint when there is no
        /// TLS.
        /// </summary>
        private async Task<bool> HandshakeAsync(Stream stream, string launchId, TcpClient client, X509Certificate2? certificate, CancellationToken cancellationToken)
        {
            byte[] publicKey = _signer!.ExportPublicKey();
            byte[] hello = GatewayProtocol.BuildSignedRecord(launchId, publicKey);
            await stream.WriteAsync(hello, cancellationToken);

            byte[] challenge = await GatewayProtocol.ReadHandshakeAsync(stream, cancellationToken);

            // Bind the signature to the pinned certificate, or to the gateway endpoint without TLS.
            byte[] binding;
            if (certificate is not null)
            {
                binding = GatewayProtocol.BuildPinnedCertificateKey(certificate);
            }
            else
            {
                // If the gateway socket's remote endpoint is not an IPEndPoint,
                // InvalidDataException ends the handshake and the session logs it as an error.
                if (client.Client.RemoteEndPoint is not IPEndPoint endpoint)
                {
                    throw new InvalidDataException(StringTable.Resource869());
                }
                binding = GatewayProtocol.BuildEndpointKey(endpoint);
            }

            byte[] signature = _signer.SignData(GatewayProtocol.CombineHashWithPayload(challenge, binding));
            await stream.WriteAsync(GatewayProtocol.FrameWithLength(signature), cancellationToken);
            return await GatewayProtocol.ReadFlagAsync(stream, cancellationToken);
        }

        /// <summary>
        /// The field is cleared before Stop, so IsListening and the accept loop's null check see no
        /// listener even if Stop throws; Stop errors are ignored.
        /// </summary>
        private void CloseListener()
        {
            TcpListener? listener = _listener;
            _listener = null;
            try { listener?.Stop(); } catch { }
        }

        /// <summary>
        /// Cancels the session first so pumps and loops wind down, then stops the listener and
        /// disposes the token source and signer; sockets of a running session are disposed by that
        /// session's own finally.
        /// </summary>
        public void Dispose()
        {
            try { _cts?.Cancel(); } catch { }
            try { _listener?.Stop(); } catch { }
            _listener = null;
            _cts?.Dispose();
            _signer?.Dispose();
            _signer = null;
        }

        /// <summary>
        /// Looks up which process owns the client's source port on loopback and accepts only an
        /// exact match with the expected pid. A non-positive expected pid, an unknown owner or any
        /// exception rejects the client.
        /// </summary>
        private bool VerifyClient(TcpClient client, int expectedPid)
        {
            // Only the expected game client process may use the tunnel.
            if (expectedPid <= 0)
            {
                return false;
            }
            try
            {
                if (client.Client.RemoteEndPoint is not IPEndPoint endpoint) { return false; }
                int? ownerPid = PortOwnerFinder.FindOwningPid(endpoint.Port);
                if (!ownerPid.HasValue)
                {
                    _logger.LogTrace(StringTable.Resource286(), StringTable.Resource294(), null);
                    return false;
                }
                if (ownerPid == expectedPid)
                {
                    return true;
                }
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource295(), new { ownerPid, expectedPid });
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource296(), new MessageLogValue<string>(ex.Message));
                return false;
            }
        }

        private async Task AcceptLoopAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The null check reruns on each pass, so CloseListener or Dispose ends the loop; a
                // listener stopped during an accept throws one of the exceptions caught below.
                while (!cancellationToken.IsCancellationRequested && _listener is not null)
                {
                    TcpClient client = await _listener.AcceptTcpClientAsync(cancellationToken);
                    int? remotePort = (client.Client.RemoteEndPoint as IPEndPoint)?.Port;
                    int? ownerPid = remotePort is { } portValue ? PortOwnerFinder.FindOwningPid(portValue) : null;
                    string processName = StringTable.Resource288();
                    if (ownerPid is { } pid)
                    {
                        try
                        { using Process proc = Process.GetProcessById(pid); processName = proc.ProcessName; }
                        catch { processName = StringTable.Resource289(); }
                    }

                    // A later connection is forwarded only when it comes from the expected process
                    // and a login server address is set; every other connection is logged with a
                    // reason label and closed.
                    if (ownerPid is { } clientPid && clientPid == _expectedClientPid && !string.IsNullOrWhiteSpace(_loginServerAddress))
                    {
                        _logger.Log(StringTable.Resource286(), StringTable.Resource780(), new { session = _sessionId, remotePort, ownerPid });
                        // Each forward runs on its own task, so long relays do not hold up further
                        // accepts.
                        _ = Task.Run(() => RelayOnceAsync(client, cancellationToken), cancellationToken);
                        continue;
                    }

                    _logger.LogTrace(StringTable.Resource286(), StringTable.Resource781(), new
                    {
                        session = _sessionId,
                        remotePort,
                        ownerPid,
                        processName,
                        reason = ownerPid == _expectedClientPid ? StringTable.Resource783() : StringTable.Resource782()
                    });
                    client.Dispose();
                }
            }
            catch (OperationCanceledException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
                // Already stopped.
            }
            catch (SocketException)
            {
                // Listener closed while accepting.
            }
        }

        /// <summary>
        /// Forwards one accepted connection over plain TCP, with no TLS or handshake, until either
        /// direction ends, and disposes both sockets in the finally. It reads the address and port
        /// fields when it connects, so a later StartTunnel changes where later forwards go.
        /// </summary>
        private async Task RelayOnceAsync(TcpClient client, CancellationToken cancellationToken)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            string outcome = StringTable.Resource288();
            TcpClient? server = null;
            try
            {
                server = new TcpClient();
                // Only the session token bounds this connect; no timeout applies.
                await server.ConnectAsync(_loginServerAddress!, _transportPort, cancellationToken);

                Task fromClient = PumpAsync(client.GetStream(), server.GetStream(), cancellationToken);
                Task fromServer = PumpAsync(server.GetStream(), client.GetStream(), cancellationToken);
                Task finished = await Task.WhenAny(fromClient, fromServer);
                outcome = ReferenceEquals(finished, fromClient) ? StringTable.Resource878() : StringTable.Resource784();
            }
            catch (OperationCanceledException)
            {
                outcome = StringTable.Resource785();
            }
            catch (Exception ex)
            {
                outcome = StringTable.Resource881();
                _logger.LogTrace(StringTable.Resource286(), StringTable.Resource786(), new { session = _sessionId, type = ex.GetType().Name, message = ex.Message });
            }
            finally
            {
                server?.Dispose();
                client.Dispose();
                _logger.Log(StringTable.Resource286(), StringTable.Resource787(), new { session = _sessionId, outcome, elapsedMs = stopwatch.ElapsedMilliseconds });
            }
        }

        /// <summary>
        /// Copies until the source reports end of stream. Cancellation, network drops and disposal
        /// by the other direction complete the task instead of faulting it, so callers awaiting
        /// WhenAny see an ordinary finish.
        /// </summary>
        private static async Task PumpAsync(Stream source, Stream destination, CancellationToken cancellationToken)
        {
            try
            {
                await source.CopyToAsync(destination, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Cancelled.
            }
            catch (IOException)
            {
                // Network dropped.
            }
            catch (ObjectDisposedException)
            {
                // Closed by the other direction.
            }
        }
    }
