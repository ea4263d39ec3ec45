/*
 * Implements IErrorLogger with empty bodies: subscriptions are dropped, SetLogger ignores its
 * logger, and Check and CheckResponse do nothing.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;

namespace ru.albevex.orbix.network.transport.Common
{
    public class EmptyErrorLogger : IErrorLogger
    {
        #region IErrorLogger
        public void SubscribeToError(Type commandType, int status, Action callback)
        {
        }

        public void SubscribeToErrorResponse(int status, Action callback)
        {
        }

        public void SetLogger(Logger logger)
        {
        }

        public void Check(BasicCommand command)
        {
        }

        public void CheckResponse(int id)
        {
        }

        #endregion
    }
}
