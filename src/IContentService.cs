using System;

/// <summary>
/// What the player may use: paid version, everything unlocked, and the moment it gets unlocked.
/// </summary>
public interface IContentService
{
    bool IsPaidVersion { get; }
    bool IsUnlockAll { get; }
    event Action OnUnlockAll;
}
