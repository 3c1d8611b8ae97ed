using System.Collections.Generic;

namespace Busylight {
    internal class LastCommands {
        private Dictionary<string, BusylightCommandStep[]> _lastcommands = new Dictionary<string, BusylightCommandStep[]>();
        private BusylightCommandStep[] _lastdefaultcommand = null;

        /// <summary>
        /// Stores the last command send as the default command.
        /// </summary>
        /// <param name="defaultcommand"></param>
        internal void SetDefaultCommand(BusylightCommandStep[] defaultcommand) {
            //store default command without audio!
            _lastdefaultcommand = (BusylightCommandStep[])defaultcommand.Clone();
            foreach (var c in _lastdefaultcommand) {
                c.AudioByte = 128;
            }
        }

        /// <summary>
        /// Store last command for a specific device. deviceid is the serial number when Busylght or the linked deviceID for other devices.
        /// </summary>
        /// <param name="deviceid"></param>
        /// <param name="devicecommand"></param>
        internal void SetDeviceCommand(string deviceid, BusylightCommandStep[] devicecommand) {
            var devicecommandcloned = (BusylightCommandStep[])devicecommand.Clone();
            //store command without audio!
            foreach (var c in devicecommandcloned) {
                c.AudioByte = 128;
            }

            if (_lastcommands.ContainsKey(deviceid)) {
                _lastcommands[deviceid] = devicecommandcloned;
            } else {
                _lastcommands.Add(deviceid, devicecommandcloned);
            }
        }

        /// <summary>
        /// Gets the last (default) command for a specific device. deviceid is the serial number when Busylght or the linked deviceID for other devices. If not found for that specific device the   default command is return.
        /// </summary>
        /// <param name="deviceid"></param>
        /// <returns></returns>
        internal BusylightCommandStep[] GetDeviceCommand(string deviceid) {
            var result = _lastdefaultcommand;
            if (!string.IsNullOrEmpty(deviceid)) {
                if (_lastcommands.ContainsKey(deviceid)) {
                    result = _lastcommands[deviceid];
                }
            }
            return result;
        }

        /// <summary>
        /// Get the last (default) command that was send to any device
        /// </summary>
        /// <returns></returns>
        internal BusylightCommandStep[] GetDefaultCommand() {
            return _lastdefaultcommand;
        }

        internal void ClearDeviceCommands() {
            _lastcommands.Clear();
        }
    }
}
