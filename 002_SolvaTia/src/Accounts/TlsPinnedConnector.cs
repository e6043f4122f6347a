using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using App;

namespace Accounts;

internal static class TlsPinnedConnector
{
    /// <summary>
    /// Runs TLS over the client's stream and accepts the server only when its certificate's
    /// SHA-256 equals the pin, trimmed and in any case. The pin takes the place of the chain check,
    /// so a gateway with its own certificate can be reached.
    /// </summary>
    internal static async Task<(SslStream Stream, X509Certificate2 Certificate)> ConnectTlsAsync(TcpClient client, string host, string pin, RotatingFileLogger logger, CancellationToken cancellationToken)
    {
        SslStream stream = new(client.GetStream(), leaveInnerStreamOpen: false, (_, _, _, _) => true);
        try
        {
            await stream.AuthenticateAsClientAsync(new SslClientAuthenticationOptions { TargetHost = host }, cancellationToken);
            X509Certificate2 certificate = new(stream.RemoteCertificate!);
            string actual = GatewayProtocol.ComputeCertificateHash(certificate);
            if (!string.Equals(actual, pin.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                certificate.Dispose();
                logger.LogTrace("tls", "certificate pin mismatch", new { host, expected = TunnelServer.TruncatePin(pin), actual = TunnelServer.TruncatePin(actual) });
                throw new CertificatePinMismatchException(pin, actual);
            }

            return (stream, certificate);
        }
        catch
        {
            await stream.DisposeAsync();
            throw;
        }
    }
}

internal static class PortOwnerFinder
{
    private const int AddressFamilyInet = 2;
    private const int TcpTableOwnerPidAll = 5;
    private const int RowSize = 24;

    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern uint GetExtendedTcpTable(IntPtr table, ref int size, bool order, int addressFamily, int tableClass, uint reserved);

    /// <summary>
    /// The process that owns the local IPv4 TCP port, read from the table of TCP connections with
    /// their owners; null where no owner is found or the table cannot be read.
    /// </summary>
    internal static int? FindOwningPid(int port)
    {
        try
        {
            int size = 0;
            GetExtendedTcpTable(IntPtr.Zero, ref size, false, AddressFamilyInet, TcpTableOwnerPidAll, 0);
            IntPtr table = Marshal.AllocHGlobal(size);
            try
            {
                if (GetExtendedTcpTable(table, ref size, false, AddressFamilyInet, TcpTableOwnerPidAll, 0) != 0)
                {
                    return null;
                }

                // Each row is state, local address, local port, remote address, remote port and
                // owner pid, four bytes each; the ports are in network byte order.
                int rows = Marshal.ReadInt32(table);
                for (int row = 0; row < rows; row++)
                {
                    IntPtr entry = table + 4 + row * RowSize;
                    int localPort = (ushort)System.Net.IPAddress.NetworkToHostOrder((short)Marshal.ReadInt32(entry, 8));
                    if (localPort == port)
                    {
                        return Marshal.ReadInt32(entry, 20);
                    }
                }

                return null;
            }
            finally
            {
                Marshal.FreeHGlobal(table);
            }
        }
        catch
        {
            return null;
        }
    }
}
