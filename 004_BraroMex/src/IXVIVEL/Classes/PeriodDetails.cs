/*
 * Declares PeriodDetails, a class with no fields, properties or methods.
 */
namespace braroMex.IXVIVEL.Classes
{
	public class PeriodDetails
	{
	}
}
