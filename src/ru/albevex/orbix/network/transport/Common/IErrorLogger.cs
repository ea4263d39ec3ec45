/*
 * Routes error statuses to callbacks, either by command type and status or by response status, and
 * checks them via Check and CheckResponse.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;

namespace ru.albevex.orbix.network.transport.Common
{
	public interface IErrorLogger
	{
		void SubscribeToError(Type commandType, int status, Action callback);

		void SubscribeToErrorResponse(int status, Action callback);

		void SetLogger(Logger logger);

		void Check(BasicCommand command);

		void CheckResponse(int id);
	}
}
