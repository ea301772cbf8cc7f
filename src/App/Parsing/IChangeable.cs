/*
 * Exposes a read-only Changed flag that callers test on an implementing object.
 */
namespace App.Parsing
{
	internal interface IChangeable
	{
		bool Changed { get; }

	}
}
