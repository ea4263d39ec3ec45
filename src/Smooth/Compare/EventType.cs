/*
 * Event kinds for comparer registration, lookups, default comparers and the two Jit cases.
 */
namespace Smooth.Compare
{
public enum EventType
{
	None,
	Registered,
	AlreadyRegistered,
	FindRegistered,
	FindUnregistered,
	EfficientDefault,
	InefficientDefault,
	InvalidDefault,
	CustomJit,
	FactoryJit
}
}
