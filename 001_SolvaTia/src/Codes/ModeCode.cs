namespace Codes;

/// <summary>
/// The state of an install within its phase, recorded in the transaction status.
/// </summary>
internal enum ModeCode { Zero, One, Two, Three, Four }
