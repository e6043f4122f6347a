using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SolvaTia.Launcher.Models;

namespace Accounts
{
    /// <summary>
    /// Wire format for the launch gateway handshake. Multi-byte lengths are big-endian, and records
    /// begin with the four-byte magic header and a version byte.
    /// </summary>
    internal static class GatewayProtocol
    {
        internal const byte ProtocolVersion = 1;
        internal const byte RecordVersion = 1;
        internal const int DigestLength = 32;
        internal const int MaxPinLength = 64;
        internal const int MaxFrameLength = 512;
        internal const int MaxPublicKeyLength = 512;

        internal static readonly byte[] MagicHeader = "LUTG"u8.ToArray();

        /// <summary>
        /// Result is the ASCII prefix followed by the 64 lowercase hex digits of the certificate's
        /// SHA-256.
        /// </summary>
        internal static byte[] BuildPinnedCertificateKey(X509Certificate2 cert)
        {
            byte[] hash = SHA256.HashData(cert.RawData);
            return Encoding.ASCII.GetBytes(Resources.StringTable.db() + Convert.ToHexString(hash).ToLowerInvariant());
        }

        internal static string ComputeCertificateHash(X509Certificate2 cert)
        {
            byte[] hash = SHA256.HashData(cert.RawData);
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// Produces prefix + host + separator + port as ASCII. The port always uses the invariant
        /// culture so that digits never vary with locale. A null, empty or whitespace host is
        /// rejected.
        /// </summary>
        internal static byte[] BuildHostPortKey(string host, int port)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new InvalidDataException(Resources.StringTable.dC());
            }

            return Encoding.ASCII.GetBytes(
                Resources.StringTable.dc() +
                host +
                Resources.StringTable.Resource21() +
                port.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// IPv4-mapped IPv6 addresses are unwrapped first, so a v4 peer gives the same key however
        /// the socket reports it.
        /// </summary>
        internal static byte[] BuildEndpointKey(IPEndPoint target)
        {
            IPAddress address = target.Address;
            if (address.IsIPv4MappedToIPv6)
            {
                address = address.MapToIPv4();
            }

            return BuildHostPortKey(address.ToString(), target.Port);
        }

        /// <summary>
        /// Output is the 32-byte digest followed by the payload. Any other digest length, or an
        /// empty payload, throws.
        /// </summary>
        internal static byte[] CombineHashWithPayload(ReadOnlySpan<byte> hash, ReadOnlySpan<byte> payload)
        {
            if (hash.Length != DigestLength)
            {
                throw new InvalidDataException(
                    Resources.StringTable.dD() +
                    DigestLength +
                    Resources.StringTable.Resource220());
            }

            if (payload.Length == 0)
            {
                throw new InvalidDataException(Resources.StringTable.dd());
            }

            byte[] message = new byte[hash.Length + payload.Length];
            hash.CopyTo(message);
            payload.CopyTo(message.AsSpan(hash.Length));
            return message;
        }

        /// <summary>
        /// Layout is magic(4) | version(1) | label length(2) | label | key length(2) | key. For
        /// example, a 5-byte label and a 91-byte key give 4+1+2+5+2+91 = 105 bytes. The label is
        /// capped at 64 bytes and the key at MaxPublicKeyLength, so both lengths fit in a ushort.
        /// </summary>
        internal static byte[] BuildSignedRecord(string label, ReadOnlySpan<byte> publicKey)
        {
            byte[] labelBytes = Encoding.ASCII.GetBytes(label);
            // Non-ASCII characters become '?' under ASCII encoding, so the length is checked after
            // encoding.
            if (labelBytes.Length == 0 || labelBytes.Length > 64)
            {
                throw new InvalidDataException(Resources.StringTable.dE());
            }

            if (publicKey.Length == 0 || publicKey.Length > MaxPublicKeyLength)
            {
                throw new InvalidDataException(Resources.StringTable.de());
            }

            byte[] record = new byte[MagicHeader.Length + 1 + 2 + labelBytes.Length + 2 + publicKey.Length];
            int offset = 0;
            MagicHeader.CopyTo(record, offset);
            offset += MagicHeader.Length;
            record[offset++] = RecordVersion;
            BinaryPrimitives.WriteUInt16BigEndian(record.AsSpan(offset), (ushort)labelBytes.Length);
            offset += 2;
            labelBytes.CopyTo(record, offset);
            offset += labelBytes.Length;
            BinaryPrimitives.WriteUInt16BigEndian(record.AsSpan(offset), (ushort)publicKey.Length);
            offset += 2;
            publicKey.CopyTo(record.AsSpan(offset));
            return record;
        }

        /// <summary>
        /// Adds a two-byte big-endian length. The limit shared with public keys keeps the cast to
        /// ushort lossless. Empty input throws.
        /// </summary>
        internal static byte[] FrameWithLength(ReadOnlySpan<byte> bytes)
        {
            if (bytes.Length == 0 || bytes.Length > MaxPublicKeyLength)
            {
                throw new InvalidDataException(Resources.StringTable.dF());
            }

            byte[] prefix = new byte[2 + bytes.Length];
            BinaryPrimitives.WriteUInt16BigEndian(prefix, (ushort)bytes.Length);
            bytes.CopyTo(prefix.AsSpan(2));
            return prefix;
        }

        /// <summary>
        /// Reads the magic and version byte, then exactly 32 bytes of digest. A wrong magic or any
        /// version other than 1 throws before the digest is read.
        /// </summary>
        internal static async Task<byte[]> ReadHandshakeAsync(Stream stream, CancellationToken ct)
        {
            byte[] header = await ReadExactAsync(stream, MagicHeader.Length + 1, ct);
            if (!header.AsSpan(0, MagicHeader.Length).SequenceEqual(MagicHeader))
            {
                throw new InvalidDataException(Resources.StringTable.IB());
            }

            if (header[MagicHeader.Length] != ProtocolVersion)
            {
                throw new InvalidDataException(Resources.StringTable.Ib() + header[MagicHeader.Length] + Resources.StringTable.Resource49());
            }

            return await ReadExactAsync(stream, DigestLength, ct);
        }

        /// <summary>
        /// Only the byte 1 counts as true. Any other value is false.
        /// </summary>
        internal static async Task<bool> ReadFlagAsync(Stream stream, CancellationToken ct)
        {
            byte[] flag = await ReadExactAsync(stream, 1, ct);
            return flag[0] == 1;
        }

        /// <summary>
        /// A single ReadAsync may return fewer bytes, so this loops until the buffer is full. A
        /// zero-byte read means the peer closed early and throws rather than returning a short
        /// buffer.
        /// </summary>
        private static async Task<byte[]> ReadExactAsync(Stream stream, int length, CancellationToken ct)
        {
            byte[] buffer = new byte[length];
            int offset = 0;
            while (offset < length)
            {
                int read = await stream.ReadAsync(buffer.AsMemory(offset, length - offset), ct);
                if (read == 0)
                {
                    throw new EndOfStreamException(Resources.StringTable.IC());
                }

                offset += read;
            }

            return buffer;
        }
    }

    /// <summary>
    /// Wraps a fresh P-256 key that exists only for this instance's lifetime. It is never
    /// persisted, so the public key differs each time.
    /// </summary>
    internal sealed class EcdsaSigner : IDisposable
    {
        private readonly ECDsa _ecdsa;

        internal EcdsaSigner()
        {
            _ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        }

        internal byte[] ExportPublicKey()
        {
            return _ecdsa.ExportSubjectPublicKeyInfo();
        }

        /// <summary>
        /// SHA-256 over the SubjectPublicKeyInfo DER, which is always 32 bytes and matches
        /// DigestLength.
        /// </summary>
        internal byte[] ComputeKeyHash()
        {
            return SHA256.HashData(ExportPublicKey());
        }

        /// <summary>
        /// Signatures are DER-encoded sequences, not the fixed 64-byte r||s form, so their length
        /// varies.
        /// </summary>
        internal byte[] SignData(byte[] data)
        {
            return _ecdsa.SignData(
                data,
                HashAlgorithmName.SHA256,
                DSASignatureFormat.Rfc3279DerSequence);
        }

        public void Dispose()
        {
            _ecdsa.Dispose();
        }
    }

    internal sealed class CertificatePinMismatchException : Exception
    {
        internal CertificatePinMismatchException(string expectedPin, string actualPin)
            : base("The server certificate does not match the pinned certificate.")
        {
            ExpectedPin = expectedPin;
            ActualPin = actualPin;
        }

        internal string ExpectedPin { get; }

        internal string ActualPin { get; }
    }

    internal static class LaunchGatewayResolver
    {
        internal const bool ForceSeamlessLoginOff = false;

        private static readonly LaunchGatewayEndpoint ProductionGateway = new()
        {
            Host = Resources.StringTable.dg(),
            Port = 2107,
            CertificatePin = Resources.StringTable.dH()
        };

        internal static LaunchGatewayEndpoint ProductionEndpoint => ProductionGateway;

        /// <summary>
        /// A gateway is returned only while seamless sign-in is enabled, and it is always the
        /// built-in production endpoint, whatever gateway the configuration holds.
        /// </summary>
        internal static LaunchGatewayEndpoint? ResolveGatewayEndpoint(LauncherConfiguration configuration)
        {
            if (!configuration.EnableSeamlessLogin)
            {
                return null;
            }

            return ProductionGateway;
        }

        /// <summary>
        /// Counts a configured gateway as present if any one field is set. A partly filled entry
        /// still counts.
        /// </summary>
        internal static bool HasLaunchGateway(LauncherConfiguration configuration)
        {
            LaunchGatewayEndpoint? gateway = configuration.LaunchGateway;
            return gateway != null
                && (!string.IsNullOrWhiteSpace(gateway.Host)
                    || !string.IsNullOrWhiteSpace(gateway.CertificatePin)
                    || gateway.Port != 0);
        }
    }

    internal static class LaunchOutcomeMessages
    {
        /// <summary>
        /// State and reason are matched after trimming and lower-casing. A null or blank outcome,
        /// or an unknown state, yields null, which means no message.
        /// </summary>
        internal static string? GetOutcomeMessage(LaunchOutcome? outcome)
        {
            string? state = Normalize(outcome?.State);
            string? reason = Normalize(outcome?.Reason);
            if (state == Resources.StringTable.dh())
            {
                return null;
            }

            if (state == Resources.StringTable.dI())
            {
                return null;
            }

            if (state == Resources.StringTable.di())
            {
                return Resources.StringTable.dK();
            }

            if (state == Resources.StringTable.dJ())
            {
                return Resources.StringTable.dk();
            }

            if (state == Resources.StringTable.dj())
            {
                return GetReasonMessage(reason);
            }

            return null;
        }

        private static string? GetReasonMessage(string? reason)
        {
            if (reason == Resources.StringTable.dL())
            {
                return Resources.StringTable.dN();
            }

            if (reason == Resources.StringTable.dl())
            {
                return Resources.StringTable.dn();
            }

            if (reason == Resources.StringTable.dM())
            {
                return Resources.StringTable.dO();
            }

            if (reason == Resources.StringTable.dm())
            {
                return Resources.StringTable.@do();
            }

            if (reason == Resources.StringTable.dJ())
            {
                return Resources.StringTable.dk();
            }

            return null;
        }

        /// <summary>
        /// Whitespace-only input becomes null, so it never matches a known value.
        /// </summary>
        private static string? Normalize(string? value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value.Trim().ToLowerInvariant();
            }

            return null;
        }
    }
}
