// Stand-in for the licence component m1.M1, which cannot be had here. It is no licence check of its
// own: it always refuses, so SysInfo.CheckInfo is false and the service never passes its licence
// check with it. No key, setting or date changes that.
namespace m1
{
  /// <summary>
  /// Licence verifier for a product code.
  /// </summary>
  public class M1
  {
    public M1(string product, int id, int p)
    {
    }

    /// <summary>
    /// The verdict on the licence of the product: 2 or 3 would mean valid; this stand-in always
    /// answers 0, refused.
    /// </summary>
    public int V() => 0;
  }
}
