namespace CoreLibs.Core
{
  /// <summary>
  /// An int passed by reference, so an event listener can hand a value back.
  /// </summary>
  public class MvInt
  {
    public int m_nInt;

    public MvInt(int nInt)
    {
      m_nInt = nInt;
    }
  }
}
