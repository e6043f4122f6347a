using Codes;

namespace SolvaTia.Tests.Updater;

public sealed class SignatureVerifierTests
{
    [Theory]
    [InlineData(128, (byte)'M', 64, true)]
    [InlineData(40, (byte)'M', 20, false)]
    [InlineData(128, (byte)'N', 64, false)]
    [InlineData(128, (byte)'M', 126, false)]
    public void OnlyAnMzFileWithAPeSignatureInsideItIsPortableExecutable(int length, byte first, int offset, bool expected)
    {
        var bytes = new byte[length];
        bytes[0] = first;
        bytes[1] = (byte)'Z';
        if (length >= 64) BitConverter.GetBytes(offset).CopyTo(bytes, 0x3C);
        if (offset + 4 <= length) "PE\0\0"u8.CopyTo(bytes.AsSpan(offset));
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllBytes(path, bytes);
            Assert.Equal(expected, SignatureVerifier.IsPortableExecutable(path));
        }
        finally { File.Delete(path); }
    }
}
