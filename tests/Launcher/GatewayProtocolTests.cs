/*
 * Tests the gateway wire format and tunnel server. Signed records are a magic, a version and two
 * big-endian length-prefixed fields, and frames and hash-plus-payload digests have fixed layouts.
 * Handshakes must carry the right magic, version and a full 32-byte digest. Endpoint keys fold
 * IPv4-mapped addresses, ECDSA signatures verify with the exported key, and a busy port is
 * refused. Connecting succeeds only against the pinned certificate hash.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Accounts;
using App;

namespace SolvaTia.Tests.Launcher;

public sealed class GatewayProtocolTests
{
    [Fact]
    public void ASignedRecordIsMagicVersionAndTwoLengthPrefixedFields()
    {
        byte[] key = RandomNumberGenerator.GetBytes(91);

        byte[] record = GatewayProtocol.BuildSignedRecord("hello", key);

        // 105 bytes = 4 magic + 1 version + 2 length + 5 for "hello" + 2 length + 91 key bytes.
        Assert.Equal(105, record.Length);
        Assert.Equal("LUTG"u8.ToArray(), record[..4]);
        Assert.Equal(1, record[4]);
        // Both lengths are unsigned 16-bit big-endian values that sit directly before their field.
        Assert.Equal(5, BinaryPrimitives.ReadUInt16BigEndian(record.AsSpan(5)));
        Assert.Equal("hello"u8.ToArray(), record[7..12]);
        Assert.Equal(91, BinaryPrimitives.ReadUInt16BigEndian(record.AsSpan(12)));
        Assert.Equal(key, record[14..]);
    }

    [Fact]
    public void OversizedOrEmptyFieldsAreRefused()
    {
        // The text field must be 1 to 64 characters, and the key, like a framed payload, must be 1
        // to 512 bytes.
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.BuildSignedRecord("", [1]));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.BuildSignedRecord(new string('a', 65), [1]));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.BuildSignedRecord("a", []));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.BuildSignedRecord("a", new byte[513]));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.FrameWithLength([]));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.FrameWithLength(new byte[513]));
        // The hash must be exactly 32 bytes and the payload must not be empty.
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.CombineHashWithPayload(new byte[31], [1]));
        Assert.Throws<InvalidDataException>(() => GatewayProtocol.CombineHashWithPayload(new byte[32], []));
    }

    [Fact]
    public void FramesAndDigestsAreLaidOutInOrder()
    {
        // A frame is a two-byte big-endian length followed by the payload, so three bytes get the
        // prefix 0, 3.
        Assert.Equal(new byte[] { 0, 3, 7, 8, 9 }, GatewayProtocol.FrameWithLength([7, 8, 9]));
        byte[] hash = RandomNumberGenerator.GetBytes(32);
        // The digest input is the raw 32-byte hash followed directly by the payload, with no
        // length prefix between them.
        Assert.Equal([.. hash, 5, 6], GatewayProtocol.CombineHashWithPayload(hash, [5, 6]));
    }

    /// <summary>
    /// The rows cover a wrong magic ("LUTX"), an unsupported version 2, and a valid header whose
    /// digest stops after two bytes. The last row must raise EndOfStreamException, not
    /// InvalidDataException.
    /// </summary>
    [Theory]
    [InlineData(new byte[] { (byte)'L', (byte)'U', (byte)'T', (byte)'X', 1 }, typeof(InvalidDataException))]
    [InlineData(new byte[] { (byte)'L', (byte)'U', (byte)'T', (byte)'G', 2 }, typeof(InvalidDataException))]
    [InlineData(new byte[] { (byte)'L', (byte)'U', (byte)'T', (byte)'G', 1, 0, 0 }, typeof(EndOfStreamException))]
    public async Task ABadOrShortHandshakeIsRefused(byte[] bytes, Type expected)
    {
        await Assert.ThrowsAsync(expected, () => GatewayProtocol.ReadHandshakeAsync(new MemoryStream(bytes), CancellationToken.None));
    }

    [Fact]
    public async Task AHandshakeGivesItsThirtyTwoByteDigest()
    {
        byte[] digest = RandomNumberGenerator.GetBytes(32);

        // The handshake reads exactly magic, version 1 and 32 digest bytes, so the trailing 9 is
        // left unread and does not affect the result.
        Assert.Equal(digest, await GatewayProtocol.ReadHandshakeAsync(new MemoryStream([.. "LUTG"u8, 1, .. digest, 9]), CancellationToken.None));
    }

    [Fact]
    public void AnIpv4MappedPeerHasTheSameEndpointKeyAsItsIpv4Address()
    {
        IPEndPoint v4 = new(IPAddress.Parse("192.0.2.7"), 2106);
        IPEndPoint mapped = new(IPAddress.Parse("192.0.2.7").MapToIPv6(), 2106);

        // The key is built on the IPv4 form of an IPv4-mapped address, while a different port
        // still gives a different key.
        Assert.Equal(GatewayProtocol.BuildEndpointKey(v4), GatewayProtocol.BuildEndpointKey(mapped));
        Assert.NotEqual(GatewayProtocol.BuildEndpointKey(v4), GatewayProtocol.BuildEndpointKey(new IPEndPoint(v4.Address, 2107)));
    }

    [Fact]
    public void ASignatureVerifiesWithTheExportedKey()
    {
        using EcdsaSigner signer = new();
        // The signed data is the signer's own key hash followed by the payload, as laid out by
        // CombineHashWithPayload.
        byte[] data = GatewayProtocol.CombineHashWithPayload(signer.ComputeKeyHash(), [1, 2, 3]);

        byte[] signature = signer.SignData(data);

        using ECDsa verifier = ECDsa.Create();
        verifier.ImportSubjectPublicKeyInfo(signer.ExportPublicKey(), out _);
        // The signature is a DER-encoded ECDSA signature over SHA-256. Flipping one bit of the
        // data must make verification fail.
        Assert.True(verifier.VerifyData(data, signature, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
        data[^1] ^= 1;
        Assert.False(verifier.VerifyData(data, signature, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
    }

    [Fact]
    public void ATakenPortIsNotListenedOnAndItsOwnerIsRecorded()
    {
        using TcpListener taken = new(IPAddress.Loopback, 0);
        // Port 0 lets the OS pick a free port, which this listener then holds so the server under
        // test finds it taken.
        taken.Start();
        using TunnelServer server = new(new RotatingFileLogger(AppPaths.LogDirectory));

        // A taken port makes TryListen return false without throwing, and the server records which
        // process owns the port.
        Assert.False(server.TryListen(((IPEndPoint)taken.LocalEndpoint).Port));
        Assert.False(server.IsListening);
        Assert.NotNull(server.LastPortOwner);
    }

    [Fact]
    public void ATunnelNeedsAListener()
    {
        using TunnelServer server = new(new RotatingFileLogger(AppPaths.LogDirectory));
        using EcdsaSigner signer = new();

        // StartTunnel throws InvalidOperationException unless TryListen has succeeded first.
        Assert.Throws<InvalidOperationException>(() => server.StartTunnel("launch", signer, "127.0.0.1", 1, "", 42, 1000));
    }

    [Fact]
    public async Task TheGatewayCheckAcceptsOnlyThePinnedCertificate()
    {
        using ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        using X509Certificate2 certificate = new CertificateRequest("CN=gateway.test", key, HashAlgorithmName.SHA256)
            .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        using TcpListener listener = new(IPAddress.Loopback, 0);
        listener.Start();
        // A local TLS server presents a fresh self-signed P-256 certificate to exactly two
        // clients. The rejected second client can end the handshake with an IOException, which is
        // ignored so that the awaited task still completes.
        Task gateway = Task.Run(async () =>
        {
            for (int connection = 0; connection < 2; connection++)
            {
                using TcpClient client = await listener.AcceptTcpClientAsync();
                using SslStream tls = new(client.GetStream());
                try { await tls.AuthenticateAsServerAsync(certificate); } catch (IOException) { }
            }
        });
        using TunnelServer server = new(new RotatingFileLogger(AppPaths.LogDirectory));
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;

        // The pin is accepted with a leading space and in upper case, so the client trims it and
        // compares the certificate hash ignoring case.
        Assert.True(await server.ConnectToServerAsync("127.0.0.1", port, " " + GatewayProtocol.ComputeCertificateHash(certificate).ToUpperInvariant(), 5000, CancellationToken.None));
        // A well-formed 64-digit pin that does not match makes the connect return false, not
        // throw.
        Assert.False(await server.ConnectToServerAsync("127.0.0.1", port, new string('0', 64), 5000, CancellationToken.None));
        await gateway;
    }
}
