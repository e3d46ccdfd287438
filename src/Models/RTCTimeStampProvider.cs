/*
 * Controls a device real-time clock from the UI. It keeps the timestamp the user wants to write
 * and the last timestamp received from the device, and it emits read and write request messages
 * through SendMessageRequest so another component can send them. Both requests are skipped unless
 * AvailableOnDevice is true, and each write is followed by a read request.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.App.Misc;
using System;

namespace TorvoTo.JallaFen.App.Models
{
    public class RTCTimeStampProvider : ModelBase, ISendMessageRequester
    {
        private bool availableOnDevice;
        public bool AvailableOnDevice
        {
            get => availableOnDevice;
            set => OnPropertyChanged(ref availableOnDevice, value);
        }

        private DateTime? _timestampFromDevice;
        /// <summary>
        /// current timestamp from the device
        /// </summary>
        public DateTime? TimestampFromDevice
        {
            get => _timestampFromDevice;
            set => OnPropertyChanged(ref _timestampFromDevice, value);
        }

        private DateTime _timestampToSet;
        /// <summary>
        /// current timestamp set by the user
        /// </summary>
        public DateTime TimestampToSet
        {
            get => _timestampToSet;
            set
            {
                OnPropertyChanged(ref _timestampToSet, value);
                // MaxDaysInMonthToSet is derived from TimestampToSet, so its change is announced
                // here as well; a date in a 30-day month gives 30, and February gives 28 or 29
                // depending on the year.
                InvokePropertyChanged(nameof(MaxDaysInMonthToSet));
            }
        }

        public int MaxDaysInMonthToSet 
        {
            get
            {
                return DateTime.DaysInMonth(TimestampToSet.Year, TimestampToSet.Month);
            } 
        }

        public RTCTimeStampProvider()
        {
            // Writes the field directly so construction raises no notification; the value starts
            // at the PC's local time.
            _timestampToSet = DateTime.Now;
        }

        public event Action<RequestMessage> SendMessageRequest;

        /// <summary>
        /// requests the current device timestamp from the device
        /// </summary>
        public void RefreshDeviceTimestamp()
        {
            if (!AvailableOnDevice)
                return;

            // If no handler is attached, nothing is sent.
            SendMessageRequest?.Invoke(new RTCReadTimestampRequestMessage());
        }

        /// <summary>
        /// sets the current local timestamp to the device
        /// </summary>
        /// <param name="useCurrentTimeFromPC">true: use current pc timestamp, otherwise use user set timestamp</param>
        public void SetTimestampToDevice(bool useCurrentTimeFromPC)
        {
            if (!AvailableOnDevice)
                return;

            if (useCurrentTimeFromPC)
                TimestampToSet = DateTime.Now;

            SendMessageRequest?.Invoke(new RTCWriteTimestampRequestMessage()
            {
                Timestamp = TimestampToSet
            });

            // Called after the write, so the write request goes out before the read request.
            RefreshDeviceTimestamp();
        }
    }

}
