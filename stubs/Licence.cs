// Stand-in for the licence check behind Global.act, which is not in these sources: it answers that
// ZipEnable is not activated, always.
namespace Melvevio.Licensing
{
	public class Activation
	{
		public bool IsActivated()
		{
			return false;
		}
	}
}
