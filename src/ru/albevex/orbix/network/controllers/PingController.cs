/*
 * Keeps a countdown for each connection and, roughly once per unit of delta, decrements it for
 * each authorized connection. When a countdown reaches zero, it sends a Ping and restarts at 15.
 * Any SendMessage restarts a connection's countdown through Reset, so pings go out only after
 * about 15 idle intervals.
 */
using ru.albevex.orbix.network;
using generated;
using Albevex.Serialization;
using System.Collections.Generic;

namespace ru.albevex.orbix.network.controllers
{
    public class PingController : IPingController, ITickable
    {
        private Dictionary<IConnection, float> connections;
        float minPingInterval = 1f;

        public PingController()
        {
            connections = new Dictionary<IConnection, float>();
        }

        public void Reset(IConnection connection)
        {
            connections[connection] = 15f;
        }

        public void Tick(float delta)
        {
             
            minPingInterval -= delta;
            // Only one step is taken per Tick: a delta of 3.5 drives the timer to -2.5, yet each
            // counter drops by just 1 and the timer restarts at 1.
            if (minPingInterval <= 0f && connections.Count > 0)
            {
                minPingInterval = 1f;

                List<IConnection> attachForRemoveConnection = new List<IConnection>(connections.Keys);

                foreach (IConnection connection in attachForRemoveConnection)
                {
                    float pingData = connections[connection];

                    // Unauthorized connections keep their counter unchanged until a session key is
                    // set.
                    if (connection.IsAuthorized())
                    {
                        pingData--;
                        if (pingData <= 0f)
                        {
                            pingData = 15f;
                            connection.SendMessage(new generated.com.albevex.orbix.messages.client.Ping());
                        }
                        connections[connection] = pingData;
                    }

                }
            }
        }

        public void Assign(IConnection connection)
        {
            // Add throws if the connection is already assigned, unlike Reset, which overwrites the
            // entry.
            connections.Add(connection, 15f);
        }

        public void SendAllPing()
        {
            List<IConnection> attachForRemoveConnection = new List<IConnection>(connections.Keys);

            foreach (IConnection connection in attachForRemoveConnection)
            { 
                connection.SendMessage(new generated.com.albevex.orbix.messages.client.Ping());
                Reset(connection);
            }
        }
    }
}
