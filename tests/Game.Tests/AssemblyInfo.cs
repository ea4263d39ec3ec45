// The game, the engine stand-in and the wire format's header switcher are process-wide statics: test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
