/// <summary>
/// The runner's moves, queued for the chaser to replay.
/// </summary>
public enum Commands { LEFT, RIGHT, JUMP, CROUCH }
