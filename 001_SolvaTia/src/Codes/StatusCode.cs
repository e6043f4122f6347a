namespace Codes;

/// <summary>
/// The choice that closed the updater window: Zero none yet, One launched, Two later, Three close or
/// retry, Four closed without a choice.
/// </summary>
internal enum StatusCode { Zero, One, Two, Three, Four }
