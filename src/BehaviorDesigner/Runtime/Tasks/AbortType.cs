/*
 * Enumerates four abort modes, numbered 0 to 3 in declaration order, with None as the default
 * value.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
	public enum AbortType
	{
		None,
		Self,
		LowerPriority,
		Both
	}
}
