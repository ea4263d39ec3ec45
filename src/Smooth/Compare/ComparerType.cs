/*
 * Kind of comparer: none, an ordering Comparer or an EqualityComparer.
 */
namespace Smooth.Compare
{
public enum ComparerType
{
	None,
	Comparer,
	EqualityComparer
}
}
