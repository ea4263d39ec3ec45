/*
 * Declares a command connection whose listeners are keyed by class-name string, with a default
 * listener as fallback, a bool result from send, and removal handing back a CommandListener.
 */
using Albevex.Serialization;

namespace Albevex.Connection
{
public delegate void CommandListener(BasicCommand command);

public interface IClientConnection
{
	void addCommandListener(string className, CommandListener commandListener);

	CommandListener removeCommandListener(string className);

	bool send(BasicCommand msg);

	void setDefaultCommandListener(CommandListener commandListener);

	CommandListener getDefaultCommandListener();
}
}
