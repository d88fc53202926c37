/// <summary>
/// Enums for a Photon networking client: cloud regions, connection and server states,
/// authentication type, join kind, lobby type, matchmaking mode and log level.
/// </summary>
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5, none = 4 }

/// <summary>
/// Flag values are powers of two so that regions can be combined, for example eu | asia = 5.
/// </summary>
[System.Flags]
public enum CloudRegionFlag { eu = 1, us = 2, asia = 4, jp = 8, au = 16 }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum CustomAuthenticationType : byte { Custom = 0, Steam = 1, Facebook = 2, None = 255 }

internal enum JoinType { CreateGame, JoinGame, JoinRandomGame, JoinOrCreateOnDemand }

public enum LobbyType : byte { Default = 0, SqlLobby = 2 }

public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }

public enum ServerConnection { MasterServer, GameServer, NameServer }
