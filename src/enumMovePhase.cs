/// <summary>
/// Five named values, NOP (0, the default) through GORIGHT (4).
/// </summary>
public enum enumMovePhase
{
  NOP,
  RIGHT,
  LEFT,
  GOLEFT,
  GORIGHT
}
