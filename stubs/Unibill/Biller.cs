// Stand-in for Unibill's Unibill.Biller: the game only declares a field of this type.
namespace Unibill
{
	public class Biller
	{
	}
}
