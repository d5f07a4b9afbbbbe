/// <summary>
/// Nine named values, OPENING (0, the default) through ENDED (8).
/// </summary>
public enum enumGamePhase
{
  OPENING,
  READY,
  START,
  RUN,
  STOP,
  ABORT,
  HELP,
  ENDING,
  ENDED
}
