using System;
using System.Diagnostics;
using Resources;

namespace B;

internal sealed class DefaultProcessStarter : Accounts.IProcessStarter
{
    public Process StartProcess(ProcessStartInfo startInfo)
    {
        // Null means no new process was started, so callers never get null.
        return Process.Start(startInfo) ?? throw new InvalidOperationException(StringTable.Resource668());
    }
}
