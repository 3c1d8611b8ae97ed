/*
 * Connects a client to the hub and registers one data source with an alert-priority "call" event.
 * It then sends a light, an alert, a jingle, a capabilities request and an off for that event,
 * logs out and disconnects, printing the connection state before and after.
 */
using System;
using System.Threading;
using Busylight;
using Busylight.WMCOPYDATAClient;

namespace HubExample
{
    /// <summary>
    /// Sends a few commands to the hub program through the library's client.
    /// </summary>
    class Program
    {
        static void Main()
        {
            const string source = "HubExample";
            var client = new WMCOPYDATAClient(new SDK());
            // Waits at most 50 × 100 ms, about five seconds, for the hub; the commands are sent
            // whether or not it connects.
            for (int i = 0; i < 50 && !client.IsConnected; i++)
            {
                Thread.Sleep(100);
            }
            Console.WriteLine("IsConnected: " + client.IsConnected);

            var dataSource = new BusylightHubDataSourceParameter() { DataSourceName = source, Version = "1.0" };
            dataSource.eventnames.Add("call", new BusylightEventType() { EventNames = { "ring" }, IsAlertPriority = true });
            client.RegisterDataSource(dataSource);
            client.Light(BusylightColor.Green, source, "call", "ring");
            client.Alert(BusylightColor.Red, BusylightSoundClip.OpenOffice, BusylightVolume.Mute, source, "call", "ring");
            // The jingle enum has no named values, so default gives clip 0.
            client.Jingle(BusylightColor.Yellow, default(BusylightJingleClip), BusylightVolume.Mute, source, "call", "ring");
            client.RequestCapabilities();
            client.Off(source, "call", "ring");
            client.Logout(source);
            client.Disconnect();
            Console.WriteLine("IsConnected: " + client.IsConnected);
        }
    }
}
