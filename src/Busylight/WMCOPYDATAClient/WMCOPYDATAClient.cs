/*
 * Sends commands to a separately running hub process by finding its top-level window by title and
 * passing JSON text through the Win32 WM_COPYDATA message. Each command method builds a
 * BusylightHubCommand naming an action, the caller's data source and an event type and name. It
 * serializes its own arguments to a JSON string, puts that string in the command's parameter,
 * serializes the whole command and hands the text to SendMessage(string). Separately, a one-second
 * timer polls for the hub window and raises HubChanged when its presence flips. Command methods
 * never check IsConnected before sending, and Disconnect only stops the polling.
 */
using Zentadex.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace Busylight.WMCOPYDATAClient
{
    /// <summary>
    /// An instance owns a running timer from the moment it is constructed, so call Disconnect to
    /// stop the polling. The SDK reference is used only by RequestCapabilities, to read a window
    /// handle.
    /// </summary>
    class WMCOPYDATAClient
    {
        /// <summary>
        /// SendMessage function from user32.dll on run-time.
        /// Transfer windows messages to the hub application
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int uMsg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// A null class name matches windows of any class, so only the window title is compared.
        /// The call returns IntPtr.Zero when no top-level window has that title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Standard Win32 message id. The receiver gets a pointer to a COPYDATASTRUCT in lParam,
        /// which is why SendMessage(string) passes the struct buffer as its last argument.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Backing delegate for HubChanged. It is private, so only WatchDog raises it, and
        /// subscribers go through the custom accessors below.
        /// </summary>
        private event EventHandler hubChanged;
        internal event EventHandler HubChanged {
            add {
                // Delegate equality compares target and method, so adding the same handler twice
                // has no effect. The null test comes first because calling GetInvocationList on a
                // field with no subscribers would throw NullReferenceException.
                if (hubChanged == null || !hubChanged.GetInvocationList().Contains(value)) {
                    hubChanged += value;
                }
            }
            remove {
                // Removing a handler that was never added leaves the delegate unchanged, so
                // unbalanced unsubscribes are harmless.
                hubChanged -= value;
            }
        }


        /// <summary>
        /// Created in the constructor and disposed only by Disconnect. It is the sole driver of
        /// WatchDog.
        /// </summary>
        System.Threading.Timer timer = null;
        /// <summary>
        /// Kept only so that RequestCapabilities can reach the USB handler's window handle.
        /// </summary>
        SDK _blsdk;

        internal WMCOPYDATAClient(SDK blsdk)
        {
            // First tick after 1000 ms, then every 1000 ms, on a thread-pool thread. HubChanged
            // handlers therefore run off the caller's thread. The timer starts before _blsdk is
            // assigned, which is harmless because WatchDog never reads it.
            timer = new System.Threading.Timer(WatchDog, null, 1000, 1000);
            _blsdk = blsdk;
        }

        public void Disconnect()
        {
            // Stops future ticks, but command methods keep working after this because they do not
            // depend on the timer.
            timer.Dispose();
        }

        /// <summary>
        /// Last polled hub presence. It starts false, so the first tick that finds the hub window
        /// raises HubChanged, while a hub that is absent at startup raises nothing.
        /// </summary>
        bool lastconnectionstate = false;

        void WatchDog(Object state)
        {
            // Written to the debug log only when the configured log level is 2 or higher. Each
            // read of IsConnected here and below performs a fresh FindWindow.
            Logger.Log(2, "BusylightSDK WMClient Watchdog: ConnectionState: " + IsConnected);

            // Raises the event only on a transition. Example: ticks that see absent, present,
            // present, absent raise it on the second and fourth ticks only.
            if (IsConnected != lastconnectionstate)
            {
                // The state is stored before handlers run, so a handler that reads IsConnected
                // sees a value consistent with the new state.
                lastconnectionstate = IsConnected;
                if (hubChanged != null)
                {
                    // EventArgs carries no data, so handlers must query IsConnected themselves to
                    // learn the new state.
                    hubChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Wraps the text in a COPYDATASTRUCT, copies the struct to unmanaged memory and sends it
        /// synchronously to the hub window. Both unmanaged blocks are freed before returning.
        /// </summary>
        internal void SendMessage(string data)
        {
            COPYDATASTRUCT cds;
            // dwData carries the byte size of the struct itself, so the receiver sees that number
            // in its dwData field.
            cds.dwData = (IntPtr)Marshal.SizeOf(typeof(COPYDATASTRUCT));
            // The byte count is the string's character count, which excludes the terminating zero
            // that StringToHGlobalAnsi appends.
            cds.cbData = data.Length;
            // Converts the string with the system ANSI code page into a block allocated with
            // AllocHGlobal. That block must be released with FreeHGlobal, which happens after the
            // send.
            cds.lpData = Marshal.StringToHGlobalAnsi(data);

            // Copy the copy data structure to unmanaged memory
            IntPtr buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(cds));
            // lParam must point at unmanaged memory, so the struct value is copied into the
            // CoTaskMem block allocated just above.
            Marshal.StructureToPtr(cds, buffer, true);

            // Get the window handle of the external application
            IntPtr hWnd = FindWindow(null, "kuandoHUBHandle");

            // Send the message
            SendMessage(hWnd, WM_COPYDATA, IntPtr.Zero, buffer);

            // Free the memory
            Marshal.FreeHGlobal(cds.lpData);
            // Freeing here is valid because SendMessage does not return until the target window
            // has processed the message, and the system copies WM_COPYDATA data into the receiving
            // process.
            Marshal.FreeCoTaskMem(buffer);

        }

        /// <summary>
        /// True while any top-level window with the hub's title exists. It reflects window presence
        /// only, not whether the hub accepts or understands messages.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                IntPtr hWnd = FindWindow(null, "kuandoHUBHandle");
                // IntPtr.Zero is FindWindow's result when nothing matches.
                if (hWnd == IntPtr.Zero) return false;
                return true;
            }
        }

        /// <summary>
        /// Sends with empty event fields and a fixed literal parameter string, unlike most
        /// commands, which place serialized JSON in the parameter.
        /// </summary>
        internal void Logout(string mydatasource)
        {
            BusylightHubCommand cmd = new BusylightHubCommand()
            {
                action = "Logout",
                eventtype = "",
                eventname = "",
                sender = mydatasource,
                parameter = "#000000"
            };
            // The command object is serialized once. The receiver gets only this JSON text.
            string json = JsonSerializer.Serialize(cmd);
            this.SendMessage(json);

        }

        /// <summary>
        /// Same fixed parameter as Logout, but carries the caller's event type and name so the hub
        /// can tell which event is being switched off.
        /// </summary>
        internal void Off(string mydatasource, string eventtype, string eventname)
        {
            BusylightHubCommand cmd = new BusylightHubCommand()
            {
                action = "Off",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = "#000000"
            };
            string json = JsonSerializer.Serialize(cmd);

            this.SendMessage(json);

        }

        #region Basic

        /// <summary>
        /// Single-colour overload that sends action "Light". Serializing the colour and then the
        /// command nests the colour JSON as an escaped string value inside the outer object rather
        /// than as a nested object, so the receiver has to parse the parameter a second time.
        /// </summary>
        internal void Light(BusylightColor color, string mydatasource, string eventtype, string eventname)
        {
            // The colour's JSON alone becomes the parameter, with no wrapper object around it.
            string c = JsonSerializer.Serialize(color);

            BusylightHubCommand hub = new BusylightHubCommand()
            {
                action = "Light",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = c
            };
            string json = JsonSerializer.Serialize(hub);

            this.SendMessage(json);
        }
        /// <summary>
        /// Per-device overload. The list is serialized as a JSON array and the action gets the MD
        /// suffix, which is how list overloads of the same command are told apart throughout this
        /// class.
        /// </summary>
        internal void Light(List<BusylightDeviceColor> color, string mydatasource, string eventtype, string eventname)
        {
            string c = JsonSerializer.Serialize(color);

            BusylightHubCommand hub = new BusylightHubCommand()
            {
                action = "LightMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = c
            };
            string json = JsonSerializer.Serialize(hub);

            this.SendMessage(json);
        }
        /// <summary>
        /// Puts colour, clip and volume into one parameter object, serializes it to a string, then
        /// embeds that string in the command.
        /// </summary>
        internal void Alert(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertParameter p = new BusylightHubAlertParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Alert",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Per-device variant that uses the device parameter type with lists for colour and volume,
        /// sent as "AlertMD".
        /// </summary>
        internal void Alert(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceParameter p = new BusylightHubAlertDeviceParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }

        /// <summary>
        /// Uses the same parameter type as the colour overload but sets pulseSequence instead of
        /// color, which stays at its default. It sends the same action "Alert".
        /// </summary>
        internal void Alert(PulseSequence pulseSequence, BusylightSoundClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertParameter p = new BusylightHubAlertParameter()
            {
                pulseSequence = pulseSequence,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Alert",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// Per-device pulse variant. Unlike the other list overloads, its action carries no MD
        /// suffix.
        /// </summary>
        internal void Alert(List<DevicePulseSequence> pulseSequence, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceParameter p = new BusylightHubAlertDeviceParameter()
            {
                pulseSequence = pulseSequence,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Alert",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }
        /// <summary>
        /// Payload identical to Alert's colour overload. Only the action name differs.
        /// </summary>
        internal void AlertSolid(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertParameter p = new BusylightHubAlertParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSolid",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// List form of AlertSolid, sent as "AlertSolidMD" with the device parameter type.
        /// </summary>
        internal void AlertSolid(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceParameter p = new BusylightHubAlertDeviceParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSolidMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }

        /// <summary>
        /// Adds repeatsteps, a byte and so limited to 0 to 255, using the SpecificTime parameter
        /// type.
        /// </summary>
        internal void AlertSpecificTime(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertSpecificTimeParameter p = new BusylightHubAlertSpecificTimeParameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSpecificTime",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Per-device form with lists for colour and volume, plus the same byte repeatsteps, sent
        /// as "AlertSpecificTimeMD".
        /// </summary>
        internal void AlertSpecificTime(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceSpecificTimeParameter p = new BusylightHubAlertDeviceSpecificTimeParameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSpecificTimeMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Same parameter type and values as AlertSpecificTime. Only the action name differs.
        /// </summary>
        internal void AlertSolidSpecificTime(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertSpecificTimeParameter p = new BusylightHubAlertSpecificTimeParameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSolidSpecificTime",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// List form of AlertSolidSpecificTime, sent with the MD suffix.
        /// </summary>
        internal void AlertSolidSpecificTime(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceSpecificTimeParameter p = new BusylightHubAlertDeviceSpecificTimeParameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertSolidSpecificTimeMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }



        /// <summary>
        /// Carries the same four values as AlertSpecificTime but in its own Alert2 parameter type,
        /// sent as "Alert2".
        /// </summary>
        internal void Alert2(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlert2Parameter p = new BusylightHubAlert2Parameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Alert2",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Per-device Alert2, sent as "Alert2MD" with list colour and volume.
        /// </summary>
        internal void Alert2(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, byte repeatsteps, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlert2DeviceParameter p = new BusylightHubAlert2DeviceParameter()
            {
                color = color,
                clip = clip,
                volume = volume,
                repeatsteps = repeatsteps
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Alert2MD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        
        #endregion

        #region Jingle

        /// <summary>
        /// Takes a jingle clip type instead of a sound clip, but otherwise builds colour, clip and
        /// volume like Alert.
        /// </summary>
        internal void Jingle(BusylightColor color, BusylightJingleClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleParameter p = new BusylightHubJingleParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Jingle",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// Per-device jingle, sent as "JingleMD".
        /// </summary>
        internal void Jingle(List<BusylightDeviceColor> color, BusylightJingleClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleDeviceParameter p = new BusylightHubJingleDeviceParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "JingleMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }
        /// <summary>
        /// Payload identical to Jingle. Only the action name differs.
        /// </summary>
        internal void JingleWithSolidColor(BusylightColor color, BusylightJingleClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleParameter p = new BusylightHubJingleParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "JingleWithSolidColor",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// List form of JingleWithSolidColor, sent with the MD suffix.
        /// </summary>
        internal void JingleWithSolidColor(List<BusylightDeviceColor> color, BusylightJingleClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleDeviceParameter p = new BusylightHubJingleDeviceParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "JingleWithSolidColorMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }
        /// <summary>
        /// Payload identical to Jingle. Only the action name differs.
        /// </summary>
        internal void JingleAndColor(BusylightColor color, BusylightJingleClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleParameter p = new BusylightHubJingleParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "JingleAndColor",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// List form of JingleAndColor, sent with the MD suffix.
        /// </summary>
        internal void JingleAndColor(List<BusylightDeviceColor> color, BusylightJingleClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubJingleDeviceParameter p = new BusylightHubJingleDeviceParameter()
            {
                clip = clip,
                color = color,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "JingleAndColorMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }

        #endregion 



        /// <summary>
        /// Pairs a pulse sequence with a colour. Note that the parameter property is spelled
        /// pulsesequence here, while the alert parameter types use pulseSequence.
        /// </summary>
        internal void Pulse(PulseSequence pulseSequence, BusylightColor color, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubPulseParameter o = new BusylightHubPulseParameter()
            {
                color = color,
                pulsesequence = pulseSequence,
            };
            string oj = JsonSerializer.Serialize(o);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Pulse",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = oj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Per-device pulse with lists for both sequence and colour, sent as "PulseMD".
        /// </summary>
        internal void Pulse(List<DevicePulseSequence> pulseSequence, List<BusylightDeviceColor> color, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubPulseDeviceParameter o = new BusylightHubPulseDeviceParameter()
            {
                color = color,
                pulsesequence = pulseSequence,
            };
            string oj = JsonSerializer.Serialize(o);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "PulseMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = oj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Reuses the Alert parameter type. Only the action name tells the hub to handle it
        /// differently.
        /// </summary>
        internal void AlertAndReturn(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertParameter p = new BusylightHubAlertParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertAndReturn",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// List form of AlertAndReturn, sent with the MD suffix.
        /// </summary>
        internal void AlertAndReturn(List<BusylightDeviceColor> color, BusylightSoundClip clip, List<BusylightDeviceVolume> volume, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubAlertDeviceParameter p = new BusylightHubAlertDeviceParameter()
            {
                color = color,
                clip = clip,
                volume = volume
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "AlertAndReturnMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);


        }
        /// <summary>
        /// Carries two colours, a base colour and a flash colour, in one parameter object.
        /// </summary>
        internal void ColorWithFlash(BusylightColor color, BusylightColor flash, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubColorWithFlashParameter p = new BusylightHubColorWithFlashParameter()
            {
                color = color,
                flash = flash
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "ColorWithFlash",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }

        /// <summary>
        /// Per-device form. Both colour arguments are lists, sent as "ColorWithFlashMD".
        /// </summary>
        internal void ColorWithFlash(List<BusylightDeviceColor> color, List<BusylightDeviceColor> flash, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubColorWithFlashDeviceParameter p = new BusylightHubColorWithFlashDeviceParameter()
            {
                color = color,
                flash = flash
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "ColorWithFlashMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);

        }


        /// <summary>
        /// ontime and offtime are bytes, so each is limited to 0 to 255. Their unit is not defined
        /// in this code.
        /// </summary>
        internal void Blink(BusylightColor color, byte ontime, byte offtime, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubBlinkParameter p = new BusylightHubBlinkParameter()
            {
                color = color,
                offtime = offtime,
                ontime = ontime
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "Blink",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }
        /// <summary>
        /// Per-device blink. The on and off times are shared by every device in the list.
        /// </summary>
        internal void Blink(List<BusylightDeviceColor> color, byte ontime, byte offtime, string mydatasource, string eventtype, string eventname)
        {
            BusylightHubBlinkDeviceParameter p = new BusylightHubBlinkDeviceParameter()
            {
                color = color,
                offtime = offtime,
                ontime = ontime
            };
            string pj = JsonSerializer.Serialize(p);

            BusylightHubCommand bh = new BusylightHubCommand()
            {
                action = "BlinkMD",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = pj
            };
            string json = JsonSerializer.Serialize(bh);

            this.SendMessage(json);
        }


        /// <summary>
        /// Sets only action and parameter, leaving sender and the event fields at their defaults.
        /// </summary>
        internal void RegisterDataSource(BusylightHubDataSourceParameter datasource)
        {
            string prms = JsonSerializer.Serialize(datasource);
            BusylightHubCommand cmd = new BusylightHubCommand()
            {
                action = "RegisterDataSource",
                parameter = prms
            };
            string json = JsonSerializer.Serialize(cmd);

            this.SendMessage(json);

        }

        /// <summary>
        /// Like RegisterDataSource, it sets only action and parameter.
        /// </summary>
        internal void CreateInitialPriority(BusylightHubPriorityParameter prio)
        {
            string prms = JsonSerializer.Serialize(prio);
            BusylightHubCommand cmd = new BusylightHubCommand()
            {
                action = "CreateInitialPriority",
                parameter = prms
            };
            string json = JsonSerializer.Serialize(cmd);

            this.SendMessage(json);
        }

        /// <summary>
        /// Sends the colour's JSON directly as the parameter, the same shape as Light.
        /// </summary>
        internal void StartNotification(BusylightColor color, string mydatasource, string eventtype, string eventname)
        {
            string c = JsonSerializer.Serialize(color);

            BusylightHubCommand hub = new BusylightHubCommand()
            {
                action = "StartNotification",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = c
            };
            string json = JsonSerializer.Serialize(hub);

            this.SendMessage(json);
        }
        /// <summary>
        /// Sends an empty parameter string.
        /// </summary>
        internal void StopNotification(string mydatasource, string eventtype, string eventname)
        {
            BusylightHubCommand hub = new BusylightHubCommand()
            {
                action = "StopNotification",
                eventtype = eventtype,
                eventname = eventname,
                sender = mydatasource,
                parameter = ""
            };
            string json = JsonSerializer.Serialize(hub);

            this.SendMessage(json);
        }

        /// <summary>
        /// Sends the SDK's USB handler window handle as the parameter, with empty sender and event
        /// fields.
        /// </summary>
        internal void RequestCapabilities()
        {
            // Throws NullReferenceException if any link in this chain is null. IntPtr.ToString
            // gives decimal text, so handle 0x1A2B is sent as "6699".
            string handle = _blsdk.busylightHandler.usbHandler.WindowHandle.ToString();

            BusylightHubCommand cmd = new BusylightHubCommand()
            {
                action = "Capabilities",
                eventtype = "",
                eventname = "",
                sender = "",
                parameter = handle
            };
            string json = JsonSerializer.Serialize(cmd);
            this.SendMessage(json);

        }

    }




}
