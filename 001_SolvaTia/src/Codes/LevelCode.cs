namespace Codes;

/// <summary>
/// The phase an install has reached, recorded in the transaction status.
/// </summary>
internal enum LevelCode { Zero, One, Two, Three, Four, Five }
