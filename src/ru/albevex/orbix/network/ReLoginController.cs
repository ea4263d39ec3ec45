/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using UnityEngine;

using generated;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using Albevex.Serialization;
using Albevex.Common;
using ru.albevex.orbix.gui;

using IoC;

namespace src.ru.albevex.orbix.network
{
    public class ReLoginController
    {

        public ReLoginController ()
        {
		
        }
   
    }
}
