/// <summary>
/// Movement states of a character, from Idle up to Jumping.
/// </summary>
public enum CharacterState { Idle, Walking, Trotting, Running, Jumping }
