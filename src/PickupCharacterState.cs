/// <summary>
/// Movement states of a pickup character, from Idle up to Jumping.
/// </summary>
public enum PickupCharacterState { Idle, Walking, Trotting, Running, Jumping }
