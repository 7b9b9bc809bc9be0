/// <summary>
/// Answers a yes/no check for a name: true only when the computed value is 2 or 3, and false on any
/// exception.
/// </summary>
public static class SysInfo
{
  public static bool CheckInfo(string name)
  {
    return SysInfo.CheckInfoEx(name, 0, 4);
  }

  public static bool CheckInfoEx(string name, int id, int p)
  {
    try
    {
      m1.M1 M1 = new m1.M1(name, 0, 4);
      int num = (int) M1.V();
      return num == 2 || num == 3 ? true : false;
    }
    catch
    {
      return false;
    }
  }
}
