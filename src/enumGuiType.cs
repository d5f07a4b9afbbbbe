/// <summary>
/// Three named values: NONE (0, the default), HELP and ENDED.
/// </summary>
public enum enumGuiType
{
  NONE,
  HELP,
  ENDED
}
