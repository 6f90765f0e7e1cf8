/*
 * Holds the single current login connection and a WrongVersion flag; Enqueue drops packets when no
 * connection is set, and Unload detaches before disconnecting.
 */
using Client.Controls;
using Library.Network;

namespace Client.Envir.LoginEnvir

{
    class LOGEnvir
    {
        internal static LOGConnection Connection;

        public static bool WrongVersion;

        public static void Unload()
        {
            LOGConnection connection = Connection;
            Connection = null;
            connection?.Disconnect();
        }

        public static void Enqueue(Packet packet)
        {
            Connection?.Enqueue(packet);
        }
    }
}
