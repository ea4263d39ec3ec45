/*
 * Maps error results in received commands to registered callbacks. Callers register an action per
 * command type and status, or per response status. Check reads a status from a command's public
 * status, error or serviceResult field by reflection, then either invokes the matching action or
 * logs the command. CheckResponse invokes the action registered for a response status. On a PvP
 * planet both checks return early, except that Check still handles a LoginError whose status is
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.server;
using Albevex.Common;
using Albevex.Serialization;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.network.transport.Common
{
    public class ErrorLogger : IErrorLogger
    {
        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        const string StatusFieldName = "status";
        const string ErrorFieldName = "error";
        const string ServiceResultFieldName = "serviceResult";

        /// <summary>
        /// Set through SetLogger; Check writes to it for errors without a callback, so it must be
        /// set before such a command arrives.
        /// </summary>
        private Logger logger;

        private readonly Dictionary<ErrorInfo, Action> errorsCallbacks = new Dictionary<ErrorInfo, Action>();
        private readonly Dictionary<int /* status */, Action> errorsResponseCallbacks = new Dictionary<int, Action>();

        /// <summary>
        /// Key of errorsCallbacks; as a struct it compares by type and status, so registering the
        /// same pair again replaces the earlier action.
        /// </summary>
        struct ErrorInfo
        {
            public Type command;
            public int status;

            public ErrorInfo(Type commandType, int status)
            {
                command = commandType;
                this.status = status;
            }
        }

        /// <summary>
        /// Scans every registration for an exact type and status match and returns null when none
        /// exists; a derived command type does not match its base.
        /// </summary>
        private Action GetCallback(Type commandType, int status)
        {
            foreach (var item in errorsCallbacks)
            {
                if (item.Key.command == commandType)
                {
                    if (item.Key.status == status)
                    {
                        return item.Value;
                    }
                }
            }

            return null;
        }

        #region IErrorLogger
        public void SubscribeToError(Type commandType, int status, Action callback)
        {
            var info = new ErrorInfo(commandType, status);
            errorsCallbacks[info] = callback;
        }

        /// <summary>
        /// Keyed by status alone, so a later subscription for the same status replaces the earlier
        /// one.
        /// </summary>
        public void SubscribeToErrorResponse(int status, Action callback)
        {
            errorsResponseCallbacks[status] = callback;
        }

        public void SetLogger(Logger logger)
        {
            this.logger = logger;
        }

        public void Check(BasicCommand command)
        {
            var isPvp = Profiles != null && Profiles.IsPvpPlanet();

            // GetField without binding flags finds only public fields, so a status held in a
            // property or a private field is not seen.
            FieldInfo statusField = command.GetType().GetField(StatusFieldName);
            FieldInfo errorField = command.GetType().GetField(ErrorFieldName);
            FieldInfo serviceResultField = command.GetType().GetField(ServiceResultFieldName);

            if (statusField == null && errorField == null && serviceResultField == null)
            {
                return;
            }

            // A nonzero status wins over error; serviceResult is read only when the error field is
            // absent and status is zero.
            var errorStatus = 0;
            if (statusField != null)
            {
                // Convert.ToInt32 turns the field's numeric or bool value into an int; the code
                // treats 0 as no error.
                errorStatus = Convert.ToInt32(statusField.GetValue(command));
            }
            if (errorField != null && errorStatus == 0)
            {
                errorStatus = Convert.ToInt32(errorField.GetValue(command));
            } else if (serviceResultField != null && errorStatus == 0)
            {
                errorStatus = Convert.ToInt32(serviceResultField.GetValue(command));
            }

            // For example, on a PvP planet a LoginError with status 0 goes on, while one with
            // status 3, or any other command, returns here.
            var isLoginError = command is LoginError && errorStatus == 0;
            if (isPvp && !isLoginError)
            {
                return;
            }
            
            // A LoginError always goes to the callback lookup, even with status 0, and is never
            // written to the logger.
            if(command is LoginError)
            {
                var loginDublicateCallback = GetCallback(command.GetType(), errorStatus);
                loginDublicateCallback.TryCall();
            } else if (errorStatus != 0)
            {
                // For example, a command with status 0 and error 5 looks up the callback for its
                // type and 5, and logs its ToString text if none is registered.
                var errorCallback = GetCallback(command.GetType(), errorStatus);
                if (errorCallback != null)
                {
                    errorCallback.TryCall();
                }
                else
                {
                    logger.error(command.ToString());
                }
            }
        }

        public void CheckResponse(int id)
        {
            var isPvp = Profiles != null && Profiles.IsPvpPlanet();
            if (isPvp)
            {
                return;
            }

            // Treats the id as a status registered through SubscribeToErrorResponse; ids with no
            // registration are ignored.
            if (errorsResponseCallbacks.ContainsKey(id))
            {
                errorsResponseCallbacks[id].TryCall();
            }
        }
        #endregion
    }
}
