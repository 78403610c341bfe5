/*
 * Enumerates three update scheduling modes; EveryFrame is 0, so it is the default value.
 */
namespace BehaviorDesigner.Runtime
{
	public enum UpdateIntervalType
	{
		EveryFrame,
		SpecifySeconds,
		Manual
	}
}
