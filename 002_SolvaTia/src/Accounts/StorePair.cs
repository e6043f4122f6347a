namespace Accounts;

// Shop and Home paths written into the client profile's store slots.
internal readonly record struct StorePair(string Shop, string Home);
