namespace Codes;

/// <summary>
/// One file operation as UpdateInstaller.Audit writes it to the audit log.
/// </summary>
internal sealed record AuditRecord<TTime, TOperation, TTarget, TSource, TReason, TPhase>(TTime Time, TOperation Operation, TTarget Target, TSource Source, TReason Reason, TPhase Phase);
