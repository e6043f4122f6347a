using System.Collections.ObjectModel;

namespace App;

// Named shapes of the values the services pass to the logger and return.
internal sealed record MessageLogValue<T>(T Message);

internal sealed record CountLogValue<T>(T Count);

internal sealed record UriLogValue<T>(T Uri);

internal sealed record FilePathError<TPath, TError>(TPath Path, TError Error);

internal sealed record ExceptionLogValue<TType, TMessage>(TType Type, TMessage Message);

/// <summary>A read-only list that holds exactly one item.</summary>
internal sealed class SingleItemList<T>(T item) : ReadOnlyCollection<T>([item]);
